/*
 * Shows the pack-complete screen: OnLoad takes the Player.LevelWinInfo it is given and fills the
 * pack title, icon, reward and share texts, plus optional next-pack labels. Entering plays a
 * sound, optionally after a delay, and when the transition ends it may open a questionnaire or
 * rating dialog one frame later. The share handlers post the completed pack to Facebook or Twitter
 * and grant hints for a rewarded share. The next-pack button plays particles and, if configured, a
 * "nextPack" animation before going to the play screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using RalbeVex.Public;
using System.IO;
using SYVORIX;
using SYVORIX.UIFrame;

public class WinMainLevelScreen : AY_ScreenView
{
	[SerializeField] private Text m_PackNameText;
	[SerializeField] private Image m_PackIconImage;
	[SerializeField] private Text m_BonuesText;
	[SerializeField] private Text m_ShareInfoText;
    [SerializeField] private bool m_HasNextPackView;
    [SerializeField] private Text m_NextPackNameText;
    [SerializeField] private Image m_NextPackIconImage;
	[SerializeField] private string m_EnterBeginAudio = "AfterMain";
    [SerializeField] private float m_AudioDelayTime = 0.3f;

	private Player.LevelWinInfo winInfo;

    public override void OnInit()
	{
		base.OnInit();

        AY_ViewUtil.TransformFullParent(this.rectTransform);
    }

	public override void OnLoad(object args)
	{
		base.OnLoad(args);

		// The icon starts fully transparent; SetImageSprite makes it opaque once a texture is
		// assigned.
		if (m_PackIconImage != null)
			m_PackIconImage.color =  new Color(1,1,1,0);

        // args must be a Player.LevelWinInfo, since UpdateView and OnEnterEnd both read winInfo.
        winInfo = args as Player.LevelWinInfo;
		UpdateView();
	}

    public override void OnEnterBegin()
    {
        base.OnEnterBegin();

        if (m_AudioDelayTime > 0f)
            WaitForSecondsDo(m_AudioDelayTime, PlayAudio);
        else
            PlayAudio();
    }

    private void PlayAudio()
    {
        if (!string.IsNullOrEmpty(m_EnterBeginAudio))
            AY_AudioMgr.PlayLongSound(m_EnterBeginAudio);
    }

    public override void OnEnterEnd()
	{
		base.OnEnterEnd();

		// The questionnaire takes priority, so at most one of the two dialogs appears per entry.
		if (RateHelper.RequireShowQuestionnaire(winInfo.SelectedMainLevel))
		{
			PopupQuDialog();
		}
		else if (RateHelper.RequireShowRate(winInfo.SelectedMainLevel))
		{
			PopupRateDialog();
		}
	}
		
    protected override void InitButton()
    {
        // add button actions
        BtnActions.Add("btn_NextPack", BtnNextPack);
        BtnActions.Add("btn_MainShareT", BtnMainShareT);
        BtnActions.Add("btn_MainShareF", BtnMainShareF);
        // The Android back key acts as the next-pack button rather than a plain back.
        BtnActions.Add("btn_AndroidBack", BtnNextPack);

        base.InitButton();
    }

    private void PopupQuDialog()
    {
		// Deferred by one frame before the dialog opens and the view manager is disabled.
		GameUtils.WaitForFramesDo(1,
		() =>
		{
			viewManager.PopupDialogByDef("QuestionnaireDialog", null);
			viewManager.SetDisable(1);
		});
    }
    
	private void PopupRateDialog()
    {	
		GameUtils.WaitForFramesDo(1,
		() =>
		{	
	        viewManager.PopupDialogByDef("RateDialog", null);
			viewManager.SetDisable(1);
		});
	}
				
	/// <summary>
	/// Static, so it reaches the view manager through AY_ViewManager.main; input is disabled while
	/// sharing and re-enabled in the share callback.
	/// </summary>
	public static void BtnMainShareF()
	{
		GameUtils.WaitForFramesDo(1,
		() =>
		{
			AY_ViewManager.main.SetDisable(3f);
	        ShareHelper.ShareStage(ShareHelper.Platform.Facebook, GameApp.player.SelectedMainLevel, (success, hasReward) =>
	        {
	            AY_ViewManager.main.SetEnable();
	            if (success && hasReward)
	            {
					// After a successful rewarded share, hints are granted one second later; the
					// count comes from the share_gift_hint app parameter, and the "_1" source
					// suffix here versus "_2" in the Twitter handler tells the platforms apart.
					GameUtils.WaitForSecondsDo(1f,
					() => { 
						int hintCount = AY_Data.GetInt("appparams", "share_gift_hint", ParamsUtils.GetDefault<int>("share_gift_hint"));
						HintMgr.IncreaseHint(hintCount, AY_ItemMgr.GET_ITEM_SOURCE_GIVEN, hintCount + "_1", .017f);
					});
	            }
	        });
		});
	}
    
	public static void BtnMainShareT()
    {
		GameUtils.WaitForFramesDo(1,
		() =>
		{
			AY_ViewManager.main.SetDisable(3f);
			ShareHelper.ShareStage(ShareHelper.Platform.Twitter, GameApp.player.SelectedMainLevel, (success, hasReward) =>
			{
				if (success && hasReward)
				{
					GameUtils.WaitForSecondsDo(1f,
						() => { 
							int hintCount = AY_Data.GetInt("appparams", "share_gift_hint", ParamsUtils.GetDefault<int>("share_gift_hint"));
							HintMgr.IncreaseHint(hintCount, AY_ItemMgr.GET_ITEM_SOURCE_GIVEN, hintCount + "_2", .017f);
						});
				}
			});
		});
    }


    private void BtnNextPack()
    {
        Debug.Log("BtnNextPack clicked..");
        GetComponentInChildren<ParticleSystem>(true).gameObject.SetActive(true);
        GetComponentInChildren<ParticleSystem>(true).Play();

        if (m_HasNextPackView)
        {
            var anim = GetComponent<AY_ViewAnim>();
            if (anim != null)
            {
                // Declared null first so the delegate can refer to itself and remove its own
                // listener, which makes the transition fire once per play.
                UnityAction<object> OnNextPackComplete = null;
                OnNextPackComplete = delegate (object param)
                {
                    anim.onComplete.RemoveListener(OnNextPackComplete);
                    viewManager.GotoScreen("PlayGroundScreen", GetEffectParam("PlayGroundScreen", viewName, SCREEN_BACK));
                };
                // Input stays disabled while the animation runs; navigation happens only in the
                // completion handler.
                SetDisable();
                anim.onComplete.AddListener(OnNextPackComplete);
                anim.Play("nextPack");
            }
        }
        else
        {
		    viewManager.GotoScreen("PlayGroundScreen", GetEffectParam("PlayGroundScreen", viewName, SCREEN_BACK));
        }
    }


    #region Private Param


    private void SetImageSprite(Image img, string path)
	{
		// Uses an already loaded texture when there is one; otherwise it starts from the default
		// texture and passes it by ref to LoadTexture, which may replace it.
		var texture = StreamTextureLoader.FetchTexture(path);
		if (texture == null)
		{
			texture = StreamTextureLoader.GetTextureDefault();
			StreamTextureLoader.LoadTexture(path, ref texture, true, true);
		}
		// The sprite covers the whole texture with a centered pivot, and the image then takes the
		// texture's pixel size.
		img.sprite = Sprite.Create(texture, new Rect(0,0,texture.width,texture.height), new Vector2(0.5f, 0.5f));
		img.SetNativeSize();
		img.color = Color.white;
	}
    
	private void UpdateView()
	{
        // title
        string selectPackName = GameApp.levelMgr.GetMainLevelTitle(winInfo.SelectedMainLevel); 
		m_PackNameText.text = string.Format(AY_Localization.GetText("WinMainLevel1"), selectPackName.ToUpper());
		
        // icon
        if (m_PackIconImage != null)
		{
			int packID = winInfo.SelectedMainLevel;
			// Pads the pack number to three digits: pack 7 gives GameSprite/PackIcon/007 and pack
			// 12 gives GameSprite/PackIcon/012.
			var texPath = packID > 9 ? "GameSprite/PackIcon/0" + packID : "GameSprite/PackIcon/00" + packID;
			SetImageSprite (m_PackIconImage, texPath);
		}

        // bonues
        var hintCnt = 0;
		hintCnt = AY_Data.GetInt("appparams", "levelup_reward", ParamsUtils.GetDefault<int>("levelup_reward"));
		// The reward text stays empty unless winInfo reports a reward and levelup_reward is at
		// least 1; exactly 1 uses the single form, and 3 uses the plural form.
		if (!winInfo.HasMainLevelReward || hintCnt < 1)
			m_BonuesText.text = string.Empty;
		else if (hintCnt == 1)
			m_BonuesText.text = string.Format(AY_Localization.GetText("WinMainLevel2_Single"), hintCnt);
		else
			m_BonuesText.text = string.Format(AY_Localization.GetText("WinMainLevel2_Plural"), hintCnt);

		// share info
		hintCnt = AY_Data.GetInt("appparams", "share_gift_hint", ParamsUtils.GetDefault<int>("share_gift_hint"));
		if (m_ShareInfoText != null)
		{
			// Unlike the bonus text, a count of 0 is still shown, using the single form.
			if (hintCnt <= 1)
				m_ShareInfoText.text = string.Format(AY_Localization.GetText("WinMainLevel5_Single"), hintCnt);
			else
				m_ShareInfoText.text = string.Format(AY_Localization.GetText("WinMainLevel5_Plural"), hintCnt);
		}

        // The next-pack labels read the player's current SelectedMainLevel, while the title above
        // reads the one in winInfo.
        string nextPackName = GameApp.levelMgr.GetMainLevelTitle(GameApp.player.SelectedMainLevel); 
        if (m_NextPackNameText != null)
		{
			m_NextPackNameText.text = string.Format(AY_Localization.GetText("WinNextMainLevel"), nextPackName.ToUpper());
		}

        // icon
        if (m_NextPackIconImage != null)
		{
			int packID = GameApp.player.SelectedMainLevel;
			var texPath = packID > 9 ? "GameSprite/PackIcon/0" + packID : "GameSprite/PackIcon/00" + packID;
			SetImageSprite (m_NextPackIconImage, texPath);
		}
    }

    #endregion
}
