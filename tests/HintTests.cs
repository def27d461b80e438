/*
 * Starts after a stored LastHint of 1 and expects upper-cased hints in turn, LastHint advanced on
 * each read, an empty text after the last, and Reset going back to the first.
 */
using UnityEngine;
using Xunit;

public class HintTests
{
	[Fact]
	public void HintsComeUpperCasedInOrderUntilTheLast()
	{
		PlayerPrefs.SetInt("LastHint", 1);
		HintManager.Load();

		Assert.StartsWith("YOU CAN ROTATE THE BOARD", HintManager.GetNextHint());
		Assert.Equal(2, PlayerPrefs.GetInt("LastHint", 0));

		string last = null;
		for (string hint = HintManager.GetNextHint(); hint != string.Empty; hint = HintManager.GetNextHint())
		{
			last = hint;
		}
		Assert.StartsWith("WHEN IN TOP DOWN CAMERA VIEW", last);
		Assert.Equal(string.Empty, HintManager.GetNextHint());

		HintManager.Reset();
		Assert.StartsWith("WELCOME TO YOUR FIRST GAME", HintManager.GetNextHint());
	}
}
