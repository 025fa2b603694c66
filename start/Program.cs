using System;
using UnityEngine;

// The start: it does Unity's part and no more. It creates what the game scene holds and src never
// creates (the GameManager object and the cm_sound object), runs frames until Application.Quit or a
// fixed count, and prints the log as it goes.
public static class Program
{
	const int FRAMES = 300;

	static int Main()
	{
		Engine.Echo = true;
		Boot();
		int frames = 0;
		while (frames < FRAMES && !Engine.QuitRequested)
		{
			Engine.RunFrame();
			frames++;
		}
		Console.WriteLine("-- ran " + frames + " frames (" + Time.time.ToString("F1") + " s)" + (Engine.QuitRequested ? ", quit" : ""));
		return 0;
	}

	// the scene's two objects; the sound object's sources are set before it wakes, as the scene's are
	public static void Boot()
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
	}
}
