/*
 * Shows the "levelend" interstitial 0.6 seconds after a call unless the "default" message box is
 * shown first; a private handler refits the current screen when the banner hides.
 */
using UnityEngine;
using System;
using RalbeVex.Public;

public class ADHelper
{
  private static Action hd;

  public static void Init()
  {
  }

  public static void ShowADInterstitial()
  {
    GameUtils.WaitForSecondsDo(0.6f, () => {
      if (!AY_AdsUtils.ShowMessageBox("default"))
      {
        AY_AdsUtils.ShowADInterstitial("levelend", null);
      }
    });
  }

  private static void OnAdBannerHide()
  {
    SYVORIX.UIFrame.AY_ScreenView currScrn = SYVORIX.UIFrame.AY_ViewManager.main.GetCurrScreen();
    if (currScrn != null)
    {
      currScrn.FitAdBanner(false);
    }
  }
}
