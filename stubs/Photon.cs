// Stand-in for Photon networking: empty types, only so that the game's scripts build.
namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
	}
}

public class PhotonPlayer
{
}
