using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// The start: it does Unity's part and no more. It creates what the game scene holds and src never
// creates (the GameManager object and the cm_sound object), runs frames until Application.Quit or a
// fixed count, and prints the log of each frame (a frame that logs what the one before it did is
// counted, not printed again).
public static class Program
{
	const int FRAMES = 300;

	static int Main()
	{
		GameObject manager = Boot();
		Console.WriteLine("Boot: GameManager (tag " + manager.tag + ") awake: Application.targetFrameRate = " + Application.targetFrameRate + ", BaseGame.Init ran (timeScale " + BaseGame.timeScale + ")");
		Console.WriteLine("Boot: cm_sound awake: BaseGame.sound is " + (BaseGame.sound != null ? BaseGame.sound.name : "not set"));
		Print(Engine.Log);

		int frames = 0, repeats = 0;
		List<string> last = new List<string>();
		while (frames < FRAMES && !Engine.QuitRequested)
		{
			Engine.Log.Clear();
			Engine.RunFrame();
			frames++;
			List<string> lines = Engine.Log.ToList();
			if (lines.Count > 0 && lines.SequenceEqual(last)) { repeats++; continue; }
			if (repeats > 0) Console.WriteLine("(the " + repeats + " frames before frame " + frames + " logged the same again)");
			repeats = 0;
			if (lines.Count > 0) Console.WriteLine("Frame " + frames + " (main mode " + manager.GetComponent<GameManager>().GetCurMainMode() + "):");
			Print(lines);
			last = lines;
		}
		if (repeats > 0) Console.WriteLine("(the " + repeats + " frames after that logged the same again)");
		Console.WriteLine("-- ran " + frames + " frames (" + Time.time.ToString("F1") + " s)" + (Engine.QuitRequested ? ", quit" : ""));
		return 0;
	}

	static void Print(IEnumerable<string> lines)
	{
		foreach (string line in lines) Console.WriteLine("  " + line.Replace("\n", "\n  "));
	}

	// the scene's two objects; the sound object's sources are set before it wakes, as the scene's are
	public static GameObject Boot()
	{
		GameObject manager = new GameObject("GameManager");
		manager.tag = "GameController";
		manager.AddComponent<GameManager>();

		GameObject sound = new GameObject("cm_sound");
		sound.SetActive(false);
		sound.AddComponent<AudioSource>();
		cm_sound cs = sound.AddComponent<cm_sound>();
		cs.audio_effect = new AudioSource[4];
		for (int i = 0; i < cs.audio_effect.Length; i++) cs.audio_effect[i] = sound.AddComponent<AudioSource>();
		cs.audio_music = sound.AddComponent<AudioSource>();
		cs.audio_music2 = sound.AddComponent<AudioSource>();
		cs.audio_loop = sound.AddComponent<AudioSource>();
		cs.audio_oneshot = sound.AddComponent<AudioSource>();
		sound.SetActive(true);
		return manager;
	}
}
