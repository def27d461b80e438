using System;
using System.Collections;

using UnityEngine;



/// <summary>
/// Hidden host object that lets static code run coroutines.
/// </summary>
public class CoroutineHandler : MonoBehaviour
{
	
	private static CoroutineHandler p_handler;
	
	
	public static Coroutine DataConnection(WWWForm form, string url, Action<string,bool> callback) 
	{
		if (p_handler == null )
		{
			// Create a new instance, so we can use MonoBehavior functionality
			GameObject go = new GameObject("Coroutine Handler");
			// HideAndDontSave keeps the object out of the hierarchy and alive across scene loads,
			// so p_handler stays usable.
			go.hideFlags = HideFlags.HideAndDontSave;
			
			p_handler = go.AddComponent<CoroutineHandler>();
		}

		// Start the coroutine
		return p_handler.StartCoroutine(DataConnectionImpl(form,url,callback));
	}
	
	
	/// <summary>
	/// Every path ends in a callback. Success passes the response text and true; every other case
	/// passes false.
	/// </summary>
	private static IEnumerator DataConnectionImpl(WWWForm form, string url, Action<string,bool> callback) 
	{
		// Do we have an internet connection?
		if (Application.internetReachability != NetworkReachability.NotReachable) 
		{
			// Timeout in seconds of scaled frame time. Time.deltaTime follows timeScale, so while
			// timeScale is 0 the timer never runs down.
			float timer = 15.0f;
			
			// Connect to the url
			using (WWW connection = new WWW(url, form))
			{
				// Put a timeout on the connection in case it takes too long.
				while (timer > 0.0f && !connection.isDone)
				{
					timer -= Time.deltaTime;
					yield return null;
				}
				
				// Connection timed out
				if (connection.isDone == false)
				{
					callback("Failed to connect",false);
				}
				// Error So call Failed
				else if (connection.error != null)
				{
					callback(connection.error,false);
				}
				else if (connection.text.Contains("Not Found") || connection.text.Contains("FLYNN LIVES") || connection.text.Contains("Could not connect"))
				{
					callback(connection.text,false);
				}
				// Received the text okay, so play this
				else
				{
					callback(connection.text,true);
				}
			}
		}
		// No internet connection, so fail
		else
		{
			callback(String.Empty,false);
		}
	}
}
