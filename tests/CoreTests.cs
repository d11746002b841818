using System;
using System.Linq;
using System.Security.Cryptography;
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
	public void DataReadsConfigOrDefaultAndWritesInBatches()
	{
		string dir = Harness.NewDataDir();
		Loop.Reset(dir);
		Assert.Equal("1001", AY_Data.GetString("appcfg", "aid"));
		Assert.Equal(7, AY_Data.GetInt("gameparams", "no_such_key", 7));
		// Text under a key read as int reads as the default.
		AY_Data.SetString("sys", "last_ad_ar_time", DateTime.UtcNow.ToString(), true);
		Assert.Equal(-1, AY_Data.GetInt("sys", "last_ad_ar_time", -1));

		AY_Data.SetInt("apprecorder", "Level", 5, false);
		Loop.Reset(dir);
		Assert.Equal(1, AY_Data.GetInt("apprecorder", "Level", 1));

		AY_Data.SetInt("apprecorder", "Level", 5, false);
		AY_Data.SetBool("eventrecorder", "FirstRun", true, true);
		Loop.Reset(dir);
		Assert.Equal(5, AY_Data.GetInt("apprecorder", "Level", 1));
		Assert.True(AY_Data.GetBool("eventrecorder", "FirstRun", false));
	}

	[Fact]
	public void TwitterShareSendsTheShareLinkToAndroid()
	{
		Harness.Start(Harness.NewDataDir(), "TwitterTest");
		Loop.Gui("shate twitter");
		Loop.Run(0.1f);
		string call = AndroidJavaObject.Calls.Last(c => c.Contains(".ShareWithTwitter("));
		Match link = Regex.Match(call, @"this is message\nhttp://share\.example/nfs/a1001_v100_t2_mapp_l0\.html\?rt=([^,]+),");
		Assert.True(link.Success, call);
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

	[Fact]
	public void SignatureCheckAcceptsOnlyTheKeysOwnSignature()
	{
		using (RSA rsa = RSA.Create(2048))
		{
			byte[] data = Encoding.UTF8.GetBytes("{\"productId\":\"hint_1\"}");
			byte[] signature = rsa.SignData(data, HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1);
			byte[] key = rsa.ExportSubjectPublicKeyInfo();
			byte[] tampered = (byte[])data.Clone();
			tampered[5] ^= 1;
			Assert.True(AY_CryptUtil.VerifySignature_2048_Bit_PKCS1_v1_5(data, signature, key));
			Assert.False(AY_CryptUtil.VerifySignature_2048_Bit_PKCS1_v1_5(tampered, signature, key));
			Assert.False(AY_CryptUtil.VerifySignature_2048_Bit_PKCS1_v1_5(data, signature, Convert.FromBase64String(AY_Data.GetString("appcfg", "google_key"))));
		}
	}
}
