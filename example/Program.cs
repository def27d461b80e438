// Plays the engine's part: creates the GameManager component, sends it Awake, then Update once a
// frame for about two seconds, and prints what the game then holds.
using System;
using System.Diagnostics;
using UnityEngine;

GameManager game = new GameObject("Game Manager").AddComponent<GameManager>();
game.SendMessage("Awake");

Stopwatch run = Stopwatch.StartNew();
Stopwatch frame = Stopwatch.StartNew();
while (run.Elapsed.TotalSeconds < 2)
{
	Time.WaitFrame(frame);
	game.SendMessage("Update");
}

Console.WriteLine("fps " + GameManager.p_fps + " (average " + GameManager.p_fpsAvg + "); achievements registered " + AchievementManager.achievements.Count + ", earned " + AchievementManager.CountAll());
Console.WriteLine("quality level " + QualitySettings.GetQualityLevel() + ", resolution " + Screen.width + "x" + Screen.height + (Screen.fullScreen ? " full screen" : " windowed"));
