/*
 * Checks the UI frame's demo scenes: switching screens and closing dialogs in TestRoot, the audio
 * test screen's control of AY_AudioMgr, and the grid view demo's insert, scroll, select and
 * remove. Each test starts its scene on a fresh data folder.
 */
using System.Linq;
using RalbeVex.Public;
using SYVORIX;
using SYVORIX.UIFrame;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

public class UIFrameTests
{
	[Fact]
	public void TestRootSwitchesScreensAndClosesTheDialog()
	{
		Harness.Start(Harness.NewDataDir(), "TestRoot");
		Assert.Equal("ScreenSimple", Harness.Screen());

		Loop.Gui("Goto Screen");
		Loop.Run(1f);
		Assert.Equal("ScreenSimple2", Harness.Screen());
		Loop.Gui("Back");
		Loop.Run(1f);
		Assert.Equal("ScreenSimple", Harness.Screen());

		Loop.Gui("Popup Dialog");
		Loop.Run(1f);
		Assert.NotNull(AY_ViewManager.main.GetDialog("DialogSimple"));
		Assert.True(Loop.Click("btn_Close"));
		Loop.Run(1f);
		Assert.Null(AY_ViewManager.main.GetDialog("DialogSimple"));
		// Once the dialog closes, a single screen remains under Screens.
		Assert.Equal(1, GameObject.Find("Screens").transform.childCount);
	}

	[Fact]
	public void AudioTestScreenDrivesTheAudioManager()
	{
		Harness.Start(Harness.NewDataDir(), "TestRoot");
		Loop.Gui("Audio Manager Test");
		Loop.Run(1f);
		Assert.Equal("ScreenAudioTest", Harness.Screen());
		AudioSource[] sources = GameObject.Find("AY_AudioMgr").GetComponents<AudioSource>();

		Loop.Gui("Play music");
		// One frame is enough for the first AudioSource's playing state to change.
		Loop.Frame();
		Assert.True(sources[0].isPlaying);
		Assert.Equal(0.5f, AY_AudioMgr.musicVolume);
		Loop.Gui("Pause music");
		Loop.Frame();
		Assert.False(sources[0].isPlaying);
		Loop.Gui("Resume music");
		Loop.Frame();
		Assert.True(sources[0].isPlaying);
		Loop.Gui("Stop music");
		Loop.Frame();
		Assert.False(sources[0].isPlaying);

		// The screen's value controls set the music volume to 0.2 and then mute the sound.
		Loop.GuiValue("0.2");
		Assert.Equal(0.2f, AY_AudioMgr.musicVolume);
		Loop.GuiValue("true");
		Assert.True(AY_AudioMgr.soundMute);

		Loop.Gui("Back");
		Loop.Run(1f);
		Assert.Equal("ScreenSimple", Harness.Screen());
	}

	[Fact]
	public void GridViewDemoInsertsScrollsSelectsAndRemoves()
	{
		Harness.Start(Harness.NewDataDir(), "AY_GridViewDemo");
		AY_GridView grid = Loop.Find("GridView").GetComponent<AY_GridView>();
		Button[] items = grid.GetComponentsInChildren<Button>(true);
		Assert.Equal(100, items.Length);
		// The demo builds 100 items, of which 20 are interactable.
		Assert.Equal(20, items.Count(b => b.interactable));

		Loop.Type("InsertGroup/InputField", "x");
		Loop.Click("InsertGroup/Button");
		Loop.Type("InsertGroup/InputField", "500");
		Loop.Click("InsertGroup/Button");
		Assert.Equal("New Item", grid.transform.GetChild(0).name);
		// Both inserts, with "x" and with "500", leave a New Item as the first two children.
		Assert.Equal("New Item", grid.transform.GetChild(1).name);

		Loop.Type("ScrollGroup/InputField", "60");
		Loop.Click("ScrollGroup/Button");
		// Scrolling to 60 brings Caption_58 into view and moves Caption_3 out of it.
		Assert.NotNull(Loop.Find("Caption_58"));
		Assert.Null(Loop.Find("Caption_3"));
		Loop.Type("ScrollGroup/InputField", "0");
		Loop.Click("ScrollGroup/Button");

		Assert.False(Loop.Find("RemoveBtn").GetComponent<Button>().interactable);
		Loop.Click("Caption_3");
		// With two items inserted in front, Caption_3 sits at index 3 + 2 = 5.
		Assert.Equal(5, grid.selectedIndex);
		Loop.Click("RemoveBtn");
		Loop.Frame();
		// Removing the selected item also clears the selection.
		Assert.Equal(-1, grid.selectedIndex);
		Assert.Null(Loop.Find("Caption_3"));

		Loop.Click("Caption_20");
		// Caption_20 cannot be selected, so the selection stays at -1.
		Assert.Equal(-1, grid.selectedIndex);

		Loop.Click("MultiSelectionToggle");
		Assert.True(grid.allowMultipleSelection);
		Loop.Click("Caption_1");
		Loop.Click("Caption_2");
		// In multi-select mode selectedIndex reports the latest pick, Caption_2 at 4; deselecting
		// it falls back to Caption_1 at 3.
		Assert.Equal(4, grid.selectedIndex);
		Loop.Click("Caption_2");
		Assert.Equal(3, grid.selectedIndex);
	}
}
