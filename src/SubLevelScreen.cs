/*
 * Shows the levels of the selected pack as a grid, each cell with its number, a description line
 * and a progress state. OnLoad parses every level's info into levelsInfo and picks a scroll
 * position. It can pre-fetch thumbnails for the cells first in view, and then fills the grid.
 * Update holds back the load-complete notification until those thumbnails are ready. On entry the
 * items fade in after a delay, and clicking a cell stores the chosen sub-level and opens the play
 * screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using System.Collections;
using System.Collections.Generic;

using RalbeVex.Public;
using SYVORIX;
using SYVORIX.UIFrame;

public class SubLevelScreen : AY_ScreenView
{
    [SerializeField] private AY_GridView m_GridView;
    [SerializeField] private bool m_CacheThumbnail;
    [SerializeField] private bool m_PlayItemsAnimOnEnter = true;
    [SerializeField] private float m_ItemsAnimDelay = 0.3f;
	/// <summary>
	/// Upper bound on how many thumbnails are pre-fetched before the grid is built; the pack's
	/// level count caps it further.
	/// </summary>
	[SerializeField] private int m_InViewItemCount = 9;
    [SerializeField] private string m_PackScreenName = "MainLevelScreen";
    [SerializeField] private Text m_TitleText;
    [SerializeField] private string m_DefaultTitle = string.Empty;
    [SerializeField] private DescContent m_DescContent;
    public enum DescContent { Progress, Trace }

    private LevelInfo[] levelsInfo;
    /// <summary>
    /// Zero-based grid index scrolled to after loading, and the starting point of the thumbnail
    /// pre-fetch window.
    /// </summary>
    private int scrollPos;
    /// <summary>
    /// Gates the load-complete notification in Update; it stays false while a thumbnail pre-fetch
    /// is still pending.
    /// </summary>
    private bool thumbnailsCached = false;
   

    private LevelMgr levelMgr
    {
        get { return GameApp.levelMgr; }
    }

    private Player player
    {
        get { return GameApp.player; }
    }

    public override void OnInit()
    {
        base.OnInit();
        m_GridView.Init();
    }

    public override void OnLoad(object args)
    {
        base.OnLoad(args);

        if (m_TitleText != null)
        {
            if (string.IsNullOrEmpty(m_DefaultTitle))
                m_TitleText.text = GameApp.levelMgr.GetMainLevelTitle(player.SelectedMainLevel);
            else
                m_TitleText.text = m_DefaultTitle;
        }

        // Per-item enter animation is off while the grid is filled and turned back on in
        // OnEnterEnd, so on first entry items animate only through PlayItemsAnim.
        m_GridView.autoItemEnterAnim = false;

        int mainLevel = player.SelectedMainLevel;
        // Packs are stored zero-based while SelectedMainLevel starts at 1, so pack 3 is packs[2];
        // levelsInfo[i] always holds sub-level i + 1.
        int subLevelCount = levelMgr.packs[mainLevel -1].levelCount;
        levelsInfo = new LevelInfo[subLevelCount];
        
        for(int i = 0; i < subLevelCount; i ++)
        {
            int subLevel = i + 1;
            int levelNumber = levelMgr.ConvertToLevel(mainLevel, subLevel);
            LevelInfo level = new LevelInfo();
            level.FromJson(levelMgr.GetLevelInfo("levels", levelNumber));
            levelsInfo[i] = level;
        }
        // In the player's furthest pack, scroll to the current sub-level (TopSubLevel 5 gives
        // index 4); in any other pack use the level count, which CacheThumbnails clamps into
        // range.
        if (mainLevel == player.TopMainLevel)
        {
            scrollPos = player.TopSubLevel - 1;
		}
        else
        {
			scrollPos = levelMgr.packs[mainLevel - 1].levelCount;
        }
       
        // Runs once thumbnails are ready; with the enter animation on, the grid is hidden and
        // input disabled until PlayItemsAnim restores both.
        Action cachedCallback = delegate ()
        {
            if (m_PlayItemsAnimOnEnter)
            {
                m_GridView.alpha = 0f;
                SetDisable();
            }

            InitGridView();
        };

        if (m_CacheThumbnail)
        {
            thumbnailsCached = false;
            CacheThumbnails(cachedCallback);
        }
        else
        {
            thumbnailsCached = true;
            cachedCallback();
        }
    }

    public override void OnUnload()
    {
        base.OnUnload();
        if (m_CacheThumbnail)
        {
		    LevelThumbnailCreater.instance.ClearCache ();
        }

        // Detaches the handler InitGridView attaches on each load, so a reloaded screen does not
        // run OnGridItemClick twice per click.
        m_GridView.onItemPointerClick.RemoveListener(OnGridItemClick);
    }

    public override void OnEnterBegin()
    {
        base.OnEnterBegin();

        // Scrolling stays locked during the entry transition and is re-enabled in OnEnterEnd.
        m_GridView.scrollEnabled = false;

        if (m_PlayItemsAnimOnEnter)
            StartCoroutine(PlayItemsAnim());
    }

    public override void OnEnterEnd()
    {
        base.OnEnterEnd();

        m_GridView.scrollEnabled = true;
        m_GridView.autoItemEnterAnim = true;
    }

    public override void FitAdBanner(bool forAlreadyShow = false)
    {
        base.FitAdBanner(forAlreadyShow);
        if (forAlreadyShow)
            m_GridView.UpdateNow();
    }

    private void CacheThumbnails(Action cachedCallback)
    {
        // Fetches a window of at most m_InViewItemCount thumbnails that ends no later than the
        // last level: with 20 levels, 9 in view and scrollPos 18 or 20, the start clamps to 11 and
        // indices 11 to 19 are fetched.
        int cacheCount = m_InViewItemCount;
        cacheCount = Mathf.Min(cacheCount, levelsInfo.Length);
        int firstItemIdx = scrollPos;
        firstItemIdx = Mathf.Max(0, Mathf.Min(levelsInfo.Length - cacheCount, firstItemIdx));

        int cmplCount = 0;
        // Counts completions inside the closure; the callback fires when the last requested fetch
        // reports back, and setting thumbnailsCached then lets Update finish the load.
        Action<Sprite> fetchOnceCallBack = delegate (Sprite sp)
        {
            cmplCount++;
            if (cmplCount >= cacheCount)
            {
                cachedCallback();
                thumbnailsCached = true;
            }
        };

        for (int i = 0; i < cacheCount; i++)
        {
            int idx = firstItemIdx + i;
            LevelThumbnailCreater.instance.FetchThumbnail(levelsInfo[idx].queue, levelsInfo[idx].mapSize, true, fetchOnceCallBack);
        }
    }

    private IEnumerator PlayItemsAnim()
    {
        yield return new WaitForSeconds(m_ItemsAnimDelay);
        m_GridView.alpha = 1f;
        m_GridView.PlayItemsEnterAnim();
        SetEnable();
    }

    private void InitGridView()
    {
        int mainLevel = player.SelectedMainLevel;
        int subLevelCount = levelMgr.packs[mainLevel-1].levelCount;
        
        for(int i = 0; i < subLevelCount; i ++)
        {
            int subLevel = i + 1;
            int levelNumber = levelMgr.ConvertToLevel(mainLevel, subLevel);
            LevelInfo level = levelsInfo[i];
     
            Hashtable data = new Hashtable();
            data["level"] = level;
            // Every level of an earlier pack is finished; otherwise the state comes from subLevel
            // against TopSubLevel, so with TopSubLevel 4 levels 1 to 3 are finished, 4 is in play
            // and 5 onward not started.
            if (mainLevel < player.TopMainLevel)
            {
                data["progressState"] = (int)LevelProgressState.Finished;
	        }
            else if(subLevel < player.TopSubLevel)
            {
                data["progressState"] = (int)LevelProgressState.Finished;
            }
            else if (subLevel > player.TopSubLevel)
            {
                data["progressState"] = (int)LevelProgressState.NotStarted;
            }
            else
            {
                data["progressState"] = (int)LevelProgressState.AtPlaying;
            }

            // Passes the localized cell title, no icon, the trace or progress text chosen by
            // m_DescContent, the unlocked flag (all levels of an earlier pack, else up to
            // TopSubLevel) and the state table.
            m_GridView.AddItem(string.Format(AY_Localization.GetText("SubLevel1"), subLevel), null, 
                m_DescContent == DescContent.Trace ? level.trace : GetLevelProgress(levelNumber),
                mainLevel < player.TopMainLevel ? true : subLevel <= player.TopSubLevel,
                data);
        }

        m_GridView.ScrollTo(scrollPos);
        
        // Added only after the items exist; OnUnload removes it again.
        m_GridView.onItemPointerClick.AddListener(OnGridItemClick);
    }

    private string GetLevelProgress(int level)
    {
        string desc;
        bool passed = false;
        int hintCount = 0;

        int packIndex;
        int subLevel;
        // Splits the absolute level number back into pack and sub-level to look up the saved
        // passed flag and hint usage.
        levelMgr.ConvertToPackAndSubLevel(level, out packIndex, out subLevel);
        GameApp.player.HintGetLevelUsedCount(packIndex, subLevel, out passed, out hintCount);
        desc = passed ? AY_Localization.GetText("SubLevelA1") : AY_Localization.GetText("SubLevelA2");
        // Hint usage is appended after three spaces only when non-zero, with one text for exactly
        // one hint and another for any other count.
        if (hintCount != 0)
        {
            if (hintCount != 1)
                desc = desc + "   " + string.Format(AY_Localization.GetText("SubLevel2"), hintCount);
            else
                desc = desc + "   " + string.Format(AY_Localization.GetText("SubLevel3"), hintCount);
        }

        return desc;
    }

    /// <summary>
    /// Replaces the base per-frame check so that onLoadUpdated waits for thumbnailsCached as well
    /// as for the load call.
    /// </summary>
    protected override void Update()
    {
        if (onInitInvoked)
        {
            onInitUpdated(this);
            onInitInvoked = false;
        }
        if (onLoadInvoked && thumbnailsCached)
        {
            onLoadUpdated(this);
            onLoadInvoked = false;
        }
    }

    protected override void InitButton()
    {
        // add button actions
        BtnActions.Add("btn_Back", BtnBack);
        BtnActions.Add("btn_AndroidBack", BtnBack);

        base.InitButton();
    }

    private void OnGridItemClick(AY_GridView.GridItem item)
    {
        AY_AudioMgr.PlaySound("OnButtonClick");
        // Grid items are indexed from 0 while sub-levels start at 1.
        GameApp.player.SelectedSubLevel = item.itemIndex + 1;

        GameApp.Mode = GameMode.Normal;
        viewManager.GotoScreen("PlayGroundScreen", GetEffectParam("PlayGroundScreen", viewName, SCREEN_FORWARD));
    }

    private void BtnBack()
    {
        viewManager.GotoScreen(m_PackScreenName, GetEffectParam(m_PackScreenName, viewName, SCREEN_BACK));
    }
}
