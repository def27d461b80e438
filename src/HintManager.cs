/*
 * Serves a fixed, ordered list of gameplay tips one at a time and remembers in PlayerPrefs under
 * "LastHint" how many have been shown. Load fills the list and reads that position. GetNextHint
 * returns the next tip in upper case, then advances and saves the position. Reset starts over from
 * the first tip.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HintManager : MonoBehaviour
{
	private static List<string> hints = new List<string>();
	
	public static int lastHint = 0;
	
	
	public static void Load()
	{
		// Load appends without clearing, so the list holds these 11 tips exactly once as long as
		// Load runs once.
		hints.Add("Welcome to your first game. Start off by bunching groups of your units together to create a bullet storm against on-comming enemy units.");
		
		hints.Add("You can rotate the board by holding the RMB and moving the mouse or using Arrow Keys. Use the scroll wheel or [ & ] to zoom in and out.");
		
		hints.Add("Don't waste all of your cubes on expensive units too early. Strength in numbers is the way to go!");

		hints.Add("Manually target enemy units by selecting your unit and clicking on an enemy within its range.");

		hints.Add("You earn less score per Cubeman killed the closer that Cuebeman is to your base. For maximum scores, kill them as close to their base as possible.");

		hints.Add("You can move your Cubemen around by clicking on them and then clicking a new valid spot. They will automatically start walking there if it is valid.");

		hints.Add("Send Cubemen to collect Packages that drop in the level. Use a package by clicking on it's icon on the right of the interface. Defense Levels Only.");
		
		hints.Add("During the Next Wave Countdown, you can click the Waver Counter Icon to send in the next wave ahead of time. Defense Levels Only.");

		hints.Add("Click on the GameSpeed Icon on the bottom right of the interface to set the game speed between Slow, Normal & Fast. Defense Levels Only.");

		hints.Add("Click on the Camera View icon on the bottom right of the interface to switch between the 3D & Top Down Camera view.");

		hints.Add("When in Top Down Camera view, use your Scroll wheel to zoom in and out. When zoomed in, use your Right Mouse Button to move the camera.");
		
		
		// If the stored position is at or past the end, GetNextHint returns an empty string
		// straight away.
		lastHint = PlayerPrefs.GetInt("LastHint",0);
		
		
		
	}
	
	public static void Save()
	{
		PlayerPrefs.SetInt("LastHint",lastHint);
	}
	
	
	public static void Reset()
	{
		lastHint = 0;
		PlayerPrefs.SetInt("LastHint",lastHint);
	}
	
	
	public static string GetNextHint()
	{
		// Once all tips have been shown, this returns an empty string until Reset is called.
		if (lastHint < hints.Count)
		{
			string hint = hints[lastHint];
			lastHint++;
			// Saving after each step keeps the position across sessions.
			Save();
			
			return hint.ToUpper();
		}
		
		return string.Empty;
	}
}
