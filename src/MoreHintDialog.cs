using UnityEngine;
using SYVORIX.UIFrame;
using RalbeVex.Public;

/// <summary>
/// Share on Facebook or Twitter for hints: the reward comes once per platform (the FBShare and
/// TwitterShare records that ShareHelper saves); later shares give nothing.
/// </summary>
public class MoreHintDialog : AY_DialogView
{
	protected override void InitButton()
	{
		BtnActions.Add("btn_ShareF", BtnShareF);
		BtnActions.Add("btn_ShareT", BtnShareT);
		BtnActions.Add("btn_Close", BtnClose);
		BtnActions.Add("btn_AndroidBack", BtnClose);
		base.InitButton();
	}

	void BtnClose()
	{
		Close(0);
	}

	void BtnShareF()
	{
		Share(ShareHelper.Platform.Facebook, RecordKey.FBShareOnce, "_1");
	}

	void BtnShareT()
	{
		Share(ShareHelper.Platform.Twitter, RecordKey.TwitterShareOnce, "_2");
	}

	void Share(ShareHelper.Platform platform, string sharedKey, string detailSuffix)
	{
		bool reward = !GameApp.player.GetMeData("apprecorder", sharedKey, false);
		ShareHelper.Share(platform, reward, (success, hasReward) =>
		{
			if (success && hasReward)
			{
				int hintCount = AY_Data.GetInt("appparams", "share_gift_hint", ParamsUtils.GetDefault<int>("share_gift_hint"));
				HintMgr.IncreaseHint(hintCount, AY_ItemMgr.GET_ITEM_SOURCE_GIVEN, hintCount + detailSuffix, .017f);
				Close(1);
			}
		});
	}
}
