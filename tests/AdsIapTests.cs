/*
 * Runs xUnit checks on ads, in-app purchases and notifications. Each test starts a named component
 * in a fresh data directory through Harness, then drives it through Loop by pressing GUI buttons,
 * clicking objects by path and advancing simulated time. Results are read back from the log lines
 * Loop gathers, from item counts and ad state, from Time.timeScale and from the Android calls
 * AndroidJavaObject records.
 */
using System;
using System.Linq;
using GoogleMobileAds.Api;
using OnePF;
using RalbeVex.Private;
using RalbeVex.Public;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class AdsIapTests
{
	[Fact]
	public void UnpaidPurchaseDeliversNothing()
	{
		Harness.Start(Harness.NewDataDir(), "AY_Item_Test");
		int before = AY_ItemMgr.GetItemCount("hint");
		Loop.Gui("iap test");
		Loop.Run(1f);
		// The purchase must fail with the unpaid code and the buy request must still show up in
		// the log, yet the hint count stays where it was.
		Assert.Contains(Loop.Logs, l => l.Contains("OnPurchaseFailed: " + OpenIAB.UNPAID_ERROR_CODE));
		Assert.Contains(Loop.Logs, l => l.Contains("AY_ItemMgr.BuyItem 1"));
		Assert.Equal(before, AY_ItemMgr.GetItemCount("hint"));
	}

	[Fact]
	public void SimulatedPurchaseDeliversOnceOnSuccessOnly()
	{
		Harness.Start(Harness.NewDataDir(), "AY_Item_Test");
		int before = AY_ItemMgr.GetItemCount("hint");
		Loop.Gui("buy free");
		Loop.Run(0.1f);
		Loop.Gui("iap test");
		Loop.Run(0.1f);
		Loop.Gui("Fail");
		Loop.Run(0.1f);
		Assert.Equal(before, AY_ItemMgr.GetItemCount("hint"));
		Loop.Gui("iap test");
		Loop.Run(0.1f);
		Loop.Gui("Success");
		Loop.Run(0.1f);
		// A second Success press must not deliver again: with 3 hints before, the count ends at
		// 13, not 23.
		Loop.Gui("Success");
		Loop.Run(0.1f);
		Assert.Equal(before + 10, AY_ItemMgr.GetItemCount("hint"));
	}

	[Fact]
	public void RemoveAdsStopsInterstitials()
	{
		Harness.Start(Harness.NewDataDir(), "AY_Item_Test");
		Assert.False(AY_AdsUtils.IsRemoveAds());
		// Test mode is set before buying so that the Success press below can complete the
		// remove_ads purchase.
		AY_IAPMgr.isTestMode = true;
		AY_ItemMgr.BuyItem("remove_ads", null);
		Loop.Run(0.1f);
		Loop.Gui("Success");
		Loop.Run(0.1f);
		Assert.True(AY_AdsUtils.IsRemoveAds());
		// Asked twice in a row, so that a frequency which skips a call cannot be what keeps the ad
		// hidden.
		Assert.False(AY_AdsUtils.AdTagShouldShow("as", "levelend"));
		Assert.False(AY_AdsUtils.AdTagShouldShow("as", "levelend"));
	}

	[Fact]
	public void ASecondInHouseAdHandlesOneClickOnce()
	{
		Harness.Start(Harness.NewDataDir(), "GameApp");
		for (int shown = 0; shown < 2; shown++)
		{
			Loop.Click("AdImage/Close");
			Loop.Run(1f);
			AY_AdsUtils.ShowADInterstitial("levelend", "sas");
			AY_AdsUtils.ShowADInterstitial("levelend", "sas");
			Loop.Run(1f);
			Assert.True(AY_ScreenAdsView.IsAdShowed());
		}
		Loop.Click("AdImage");
		// Two ads were shown in the loop above, yet the one click must log exactly one ad_click
		// and open exactly one link.
		Assert.Single(Loop.Logs, l => l.Contains("\"ad_click\""));
		Assert.Single(Loop.Logs, l => l.StartsWith("Application.OpenURL https://ads.example/"));

		// Back from the background, the shown ad closes.
		Loop.Pause(0f);
		Loop.Run(1f);
		Assert.False(AY_ScreenAdsView.IsAdShowed());

		// An ad shown while the last one is still closing closes too, and the game goes on.
		AY_AdsUtils.ShowADInterstitial("levelend", "sas");
		AY_AdsUtils.ShowADInterstitial("levelend", "sas");
		Loop.Run(1f);
		Loop.Click("AdImage/Close");
		Loop.Run(0.1f);
		AY_AdsUtils.ShowADInterstitial("levelend", "sas");
		AY_AdsUtils.ShowADInterstitial("levelend", "sas");
		Loop.Run(1f);
		Loop.Click("AdImage/Close");
		Loop.Run(1f);
		Assert.False(AY_ScreenAdsView.IsAdShowed());
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void InterstitialPicksEachAdByItsPriority()
	{
		Harness.Start(Harness.NewDataDir(), "AY_Iap_Test");
		AY_Data.SetInt("appparams", "as_levelend", 1);
		string ads = Resources.Load<TextAsset>("AdsData/ads_google_phone").text;
		// The JSON text is edited before parsing, so every ad at priority 2 in the shipped data
		// comes in at priority 1.
		AY_AdsUtils.SetAdsData(SimpleJSON.JSONNode.Parse(ads.Replace("\"priority\": 2", "\"priority\": 1")));
		for (int i = 0; i < 10; i++)
			AY_AdsUtils.ShowADInterstitial("levelend", null);
		// Equal priorities: each ad gets its share.
		Assert.Contains(Loop.Logs, l => l.StartsWith("ShowADInterstitial adData:") && l.Contains("\"sam\""));
		Assert.Contains(Loop.Logs, l => l.StartsWith("ShowADInterstitial adData:") && l.Contains("\"sas\""));
	}

	[Fact]
	public void InterstitialWithinItsIntervalIsRefused()
	{
		Harness.Start(Harness.NewDataDir(), "AY_Iap_Test");
		// No simulated time passes between the two pairs of requests below, so the second pair
		// falls inside the 60 interval.
		AY_Data.SetInt("appparams", "as_interval", 60);
		AY_AdsUtils.Init();
		// Every second chance by the shipped frequency: the interval refuses the next two.
		for (int i = 0; i < 2; i++)
			AY_AdsUtils.ShowADInterstitial("levelend", "sam");
		Assert.True(AY_AdMob.IsInterstitialShow());
		// Closing the ad first means the final false comes from the interval refusing, not from
		// the first ad still being open.
		InterstitialAd.CloseShown();
		Assert.False(AY_AdMob.IsInterstitialShow());
		for (int i = 0; i < 2; i++)
			AY_AdsUtils.ShowADInterstitial("levelend", "sam");
		Assert.False(AY_AdMob.IsInterstitialShow());
	}

	[Fact]
	public void MessageAdShowsThroughAlertDialog()
	{
		Harness.Start(Harness.NewDataDir(), "AY_Iap_Test");
		AY_Data.SetInt("appparams", "ams_default", 1);
		AY_AdsUtils.Init();
		Loop.Run(1.5f);
		Assert.Contains("Try our new word game!", Loop.Show());
		// While the message dialog is up the game is paused, and choosing Later must bring
		// timeScale back to 1.
		Assert.Equal(0f, Time.timeScale);
		Loop.Gui("Later");
		Loop.Run(0.1f);
		Assert.DoesNotContain("Try our new word game!", Loop.Show());
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void BackFromTheBackgroundAfterResumeIntervalShowsTheMessageAd()
	{
		Harness.Start(Harness.NewDataDir(), "GameApp");
		Loop.Run(1f);
		AY_Data.SetInt("appparams", "ams_default", 1);
		// With resume_interval at 0, the 1 passed to Loop.Pause already exceeds it, so coming back
		// must show the message ad.
		AY_Data.SetInt("appparams", "resume_interval", 0);
		Loop.Pause(1f);
		Loop.Run(1f);
		Assert.Contains("Try our new word game!", Loop.Show());
	}

	[Fact]
	public void AddedNotificationGoesToTheDeviceWithItsDelay()
	{
		Harness.Start(Harness.NewDataDir(), "AY_Iap_Test");
		AY_Notification.AddNotification("Daily", "New puzzle", "New puzzle", "", 5, 1, 9, 0, false);
		// The arguments 1, 9, 0 are expected to mean tomorrow at 09:00: at 15:00 today that is 18
		// h, 64,800,000 ms. The ±5000 ms window covers the time between the call and this line.
		double expected = (DateTime.Today.AddDays(1).AddHours(9) - DateTime.Now).TotalMilliseconds;
		string call = AndroidJavaObject.Calls.Single(c => c.Contains("UnityNotification.SetNotification(5, "));
		// Splitting on ", " takes the second argument of the recorded call, the first being the id
		// 5.
		long delay = long.Parse(call.Split(", ")[1]);
		Assert.InRange(delay, expected - 5000, expected + 5000);
	}
}
