/*
 * Test screen that drives the audio manager through an immediate-mode GUI: it plays, stops, pauses
 * and resumes music, plays and stops a sound, and sets volumes and mute. OnInit initializes the
 * audio manager and turns drawing back on. Back returns to ScreenSimple.
 */
using UnityEngine;
using SYVORIX.UIFrame;
using RalbeVex.Public;

public class ScreenAudioTest : AY_ScreenView {

	private bool mute = false;
	private bool drawgui = true;
	/// <summary>
	/// These starting values are written to the manager on the first GUI pass and replace whatever
	/// volumes it held.
	/// </summary>
	private float musicVolume = 0.5f;
	private float soundVolume = 1;

	public override void OnInit ()
	{
		base.OnInit ();
		AY_AudioMgr.Init ();
		drawgui = true;
	}

	void OnGUI()
	{
		if(drawgui)
		{
			if(GUILayout.Button("Back"))
			{
				viewManager.GotoScreen ("ScreenSimple", AY_Tween.Hash ("name", SCREEN_BACK));
				// Drawing stops once navigation starts, so the buttons cannot fire again; OnInit
				// turns it back on.
				drawgui = false;
			}

			GUILayout.Space (20);

			if(GUILayout.Button("Play music"))
			{
				AY_AudioMgr.PlayMusic ("bg",true);
			}

			if(GUILayout.Button("Stop music"))
			{
				AY_AudioMgr.StopMusic ();
			}

			if(GUILayout.Button("Pause music"))
			{
				AY_AudioMgr.PauseMusic ();
			}

			if(GUILayout.Button("Resume music"))
			{
				AY_AudioMgr.ResumeMusic ();
			}

			musicVolume = GUILayout.HorizontalSlider (musicVolume, 0, 1);
			// The label truncates: a slider value of 0.505 shows as 50%.
			GUILayout.Label ("Music Volueme is "+(int)(musicVolume*100)+"%");
			AY_AudioMgr.musicVolume = musicVolume;

			GUILayout.Space (10);

			if(GUILayout.Button("Play sound"))
			{
				AY_AudioMgr.PlaySound ("winner");
			}

			if(GUILayout.Button("Stop sound"))
			{
				AY_AudioMgr.StopSound ();
			}

			soundVolume = GUILayout.HorizontalSlider (soundVolume, 0, 1);
			GUILayout.Label ("Sound Volueme is "+(int)(soundVolume*100)+"%");
			AY_AudioMgr.soundVolume = soundVolume;

			GUILayout.Space (10);
			mute = GUILayout.Toggle (mute, "Mute");
			// This toggle sets only the sound mute; music mute is not touched.
			AY_AudioMgr.soundMute = mute;
		}
	}
}
