/*
 * Checks sharing and the debug command box: a Twitter share must send Android a share link whose
 * rt parameter carries the device id, and the command box must set a test flag only for a name it
 * knows.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using RalbeVex.Private;
using RalbeVex.Public;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class CoreTests
{
	[Fact]
	public void TwitterShareSendsTheShareLinkToAndroid()
	{
		Harness.Start(Harness.NewDataDir(), "TwitterTest");
		Loop.Gui("shate twitter");
		Loop.Run(0.1f);
		string call = AndroidJavaObject.Calls.Last(c => c.Contains(".ShareWithTwitter("));
		Match link = Regex.Match(call, @"this is message\nhttp://share\.example/nfs/a1001_v100_t2_mapp_l0\.html\?rt=([^,]+),");
		Assert.True(link.Success, call);
		// rt is URL-escaped Base64 of UTF-8 text, so it is unescaped and decoded before the device
		// id is looked for.
		string rt = Encoding.UTF8.GetString(Convert.FromBase64String(Uri.UnescapeDataString(link.Groups[1].Value)));
		Assert.Contains(AY_Utils.GetDeviceId(), rt);
	}

	[Fact]
	public void BackdoorSetsOnlyAKnownTestFlag()
	{
		Harness.Start(Harness.NewDataDir(), "GameApp", "AY_GUI_Test");
		Loop.GuiText("");
		Loop.Gui("DealCmd");
		Loop.Run(0.1f);
		Assert.Contains(Loop.Logs, l => l.Contains("unknown command"));
		Assert.False(GameApp.player._rate_test);

		Loop.GuiText("_rate_test");
		Loop.Gui("DealCmd");
		Loop.Run(0.1f);
		Assert.True(GameApp.player._rate_test);
	}
}
