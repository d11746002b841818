/*
 * Runs xUnit checks on the demo and helper components. Each test starts the named components in a
 * fresh data directory, drives them with Loop (GUI buttons, clicks by object path, pointer down
 * and up, frames and simulated time) and asserts on logs, dialogs, sprites, written files and
 * transform scale. AnswerQuestionnaire is shared by tests that need the questionnaire answered.
 */
using System;
using System.IO;
using RalbeVex.Public;
using SYVORIX.UIFrame;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

public class DemoTests
{
	/// <summary>
	/// Each Click must return true, so a missing answer button fails here and not at a later
	/// assert.
	/// </summary>
	internal static void AnswerQuestionnaire()
	{
		Assert.True(Loop.Click("btn_Answer2"));
		Assert.True(Loop.Click("btn_Answer1"));
		Loop.Run(1f);
	}

	[Fact]
	public void ShowTimePrintsTheSpanInDays()
	{
		Harness.Start(Harness.NewDataDir(), "TestTime");
		Loop.Gui("ShowTime");
		Assert.Contains("61", Loop.Logs);
		// Both checks match whole log lines, not substrings: one line must be exactly 61 and none
		// exactly -61.
		Assert.DoesNotContain("-61", Loop.Logs);
	}

	[Fact]
	public void DebugComponentsBesideTheGameShowLabelsAndOpenTheDialog()
	{
		Harness.Start(Harness.NewDataDir(), "GameApp", "TestRectTransform", "TestNewVersionDia");
		Assert.Contains("sizeDelta (200.0, 100.0)", Loop.Show());
		Loop.Gui("show NewVersionDia");
		Loop.Run(1f);
		Assert.True(Harness.Dialog("NewVersionDialog"));
	}

	[Fact]
	public void QuestionnaireTracksEachAnswerAndRewardsOnce()
	{
		Harness.Start(Harness.NewDataDir(), "GameApp", "TestQuestionnaireDialog");
		int before = HintMgr.hintCount;
		for (int i = 0; i < 2; i++)
		{
			Loop.Gui("Test Questionnaire Dialog");
			Loop.Run(1f);
			AnswerQuestionnaire();
			Assert.False(Harness.Dialog("QuestionnaireDialog"));
		}
		// Two answers in each of two rounds give four qu_item events, so every answer is tracked
		// even on a repeat, while the hints rise by qu_reward only once.
		Assert.Equal(4, Loop.Logs.FindAll(l => l.Contains("\"qu_item\"")).Count);
		Assert.Equal(before + AY_Data.GetInt("appparams", "qu_reward", 0), HintMgr.hintCount);
		Assert.True(AY_Data.GetBool("apprecorder", RecordKey.QuCmpl, false));
	}

	[Fact]
	public void AnalyticsDemoCallLogsItsEvent()
	{
		Harness.Start(Harness.NewDataDir(), "AY_GTA_Test");
		Loop.Call("Play");
		Assert.Contains("AY_GTA {\"event_name\":\"start_click\",\"v1\":\"Play\"}", Loop.Logs);
	}

	[Fact]
	public void StreamingAssetsTestLoadsThePlaceholderImage()
	{
		GameObject go = Harness.Start(Harness.NewDataDir(), "AY_StreamingAssets_Test");
		Loop.Gui("Load image-------------");
		Loop.Run(0.5f);
		Assert.Contains(Loop.Logs, l => l.EndsWith("Sprites/002.png"));
		// The loaded placeholder image is one pixel wide.
		Assert.Equal(1, go.GetComponent<AY_StreamingAssets_Test>().image.sprite.texture.width);
	}

	[Fact]
	public void TextureLoadersGiveTheBundleSpriteAndThePackIcon()
	{
		// Two images from one bundle on the same frame: one load serves both.
		Harness.Start(Harness.NewDataDir(), "GameApp", "BundleTextureLoader", "BundleTextureLoader");
		Image img = Loop.Find("BundleTextureLoader").GetComponent<Image>();
		Assert.Equal("001", img.sprite.name);
		Assert.Equal(1f, img.color.a);
		Assert.DoesNotContain(Loop.Logs, l => l.StartsWith("Exception"));

		Image icon = Loop.Start("StreamTextureLoader").GetComponent<Image>();
		// One frame is enough for the stream loader to set its icon, an 8-pixel-wide texture.
		Loop.Frame();
		Assert.Equal(8, icon.sprite.texture.width);
	}

	[Fact]
	public void CreateThumbnailBGWritesOneCaptureForEachMapSize()
	{
		string dir = Harness.NewDataDir(), cwd = Environment.CurrentDirectory;
		// The captures are expected in a folder named C: under the current directory, so the test
		// creates it in dir and runs the scene from there.
		Directory.CreateDirectory(Path.Combine(dir, "C:"));
		Environment.CurrentDirectory = dir;
		try
		{
			Harness.Start(Harness.NewDataDir(), "CreateThumbnailBG");
		}
		finally
		{
			Environment.CurrentDirectory = cwd;
		}
		// Twelve files, one per map size; 3-3-7 is one of them and must be 176 pixels wide, with
		// its GameObject holding 7 children.
		Assert.Equal(12, Directory.GetFiles(Path.Combine(dir, "C:"), "*.png").Length);
		Texture2D tex = new Texture2D(1, 1);
		tex.LoadImage(File.ReadAllBytes(Path.Combine(dir, "C:", "3-3-7.png")));
		Assert.Equal(176, tex.width);
		Assert.Equal(7, GameObject.Find("3-3-7").transform.childCount);
	}

	[Fact]
	public void ButtonSimpleShrinksOnPressAndSpringsBack()
	{
		Transform btn = Harness.Start(Harness.NewDataDir(), "AY_ButtonSimple").transform;
		Loop.Down("AY_ButtonSimple");
		Loop.Run(0.5f);
		// easeOutBack overshoots the target half-way through.
		Assert.True(btn.localScale.x < 0.7f);
		Loop.Run(0.6f);
		// Both values are rounded to 3 decimals before comparing, so a scale of 0.6996 still
		// passes.
		Assert.Equal(0.7f, btn.localScale.x, 3);
		Loop.Up();
		Loop.Run(1.1f);
		Assert.Equal(1f, btn.localScale.x, 3);
	}

	[Fact]
	public void TouchModuleAllowsASingleTouch()
	{
		Harness.Start(Harness.NewDataDir(), "AY_TouchModule");
		Assert.False(Input.multiTouchEnabled);
	}

	[Fact]
	public void HitAreaForwardsTheClickToItsParent()
	{
		// Reset gives an empty scene, so the parent button and its hit area are built here by
		// hand.
		Loop.Reset(Harness.NewDataDir());
		Button parent = new GameObject("Parent").AddComponent<Button>();
		int clicks = 0;
		parent.onClick.AddListener(() => clicks++);
		GameObject area = new GameObject("HitArea");
		area.transform.SetParent(parent.transform);
		area.AddComponent<AY_HitArea>();
		Loop.Frame();
		// The click is aimed at the child's path, and the parent's listener must run exactly once.
		Assert.True(Loop.Click("Parent/HitArea"));
		Assert.Equal(1, clicks);
	}
}
