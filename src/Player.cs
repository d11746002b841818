/*
 * Tracks the player's level progress in two records, a local one persisted through AY_Data and a
 * remote one kept in step through AY_Facebook and AY_Api, and turns each level win into a
 * LevelWinInfo result. InitData or GetLocalRecoder must run before any progress is read, because
 * localRecoder otherwise holds only its field defaults. Each win handler snapshots the selection
 * into a fresh LevelWinInfo, grants hint rewards, sends tracking events, shows an interstitial ad
 * and, for normal levels, then advances the level. The class also wraps typed key-value reads and
 * writes, local and remote, used by the one-time events and by the share and rate helpers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using RalbeVex.Public;
using System.Runtime.InteropServices;


public class Player
{
	/// <summary>
	/// RateHelper reads _rate_test and _qu_test and clears each one after it forces a single
	/// prompt, so each acts only once per setting.
	/// </summary>
	public bool _win_main_panel_test = false;		//測試用
	public bool _win_all_panel_test = false;		//測試用
	public bool _rate_test = false;					//測試用
	public bool _qu_test = false;					//測試用
	public bool _non_invitable_friends_test = false;//測試用

	public LevelInfo fetchedPuzzle
	{
		get { return _fetchedPuzzle; }
		set { _fetchedPuzzle = value; }
	}
    public string fbId { get { return AY_Facebook.me.fbId; } }

    /// <summary>
    /// Only Level is ever sent to or loaded from the server, so the daily fields of this record are
    /// set only in memory during a session.
    /// </summary>
    private PlayerRecoder remoteRecoder = new PlayerRecoder();
    /// <summary>
    /// Holds the highest unlocked level and the daily high-water marks, loaded from and saved to
    /// the "apprecorder" category.
    /// </summary>
    private PlayerRecoder localRecoder = new PlayerRecoder();
    /// <summary>
    /// Keyed by "category_key" and written when GetMeRemoteData stores a default value remotely.
    /// </summary>
    private Dictionary<string, DataEntity> remoteCache = new Dictionary<string, DataEntity>();
    public bool IsFBConnected() {
		return AY_Facebook.IsConnected();
	}
	private LevelMgr levelMgr { get { return GameApp.levelMgr; } }

	public int TopLevel { get { return localRecoder.Level; } }
	public int TopMainLevel { get { return levelMgr.ConvertToPack(TopLevel); } }
	public int TopSubLevel { get { return levelMgr.ConvertToSubLevel(TopLevel); } }
	/// <summary>
	/// Takes the larger of the two records; with local 12 and remote 15 this returns 15.
	/// </summary>
	public int DailyTopReachedLevel { get { return Mathf.Max(localRecoder.DailyTopReachedLevel, remoteRecoder.DailyTopReachedLevel); } }
	public int DailyTopFinishedLevel { get { return Mathf.Max(localRecoder.DailyTopFinishedLevel, remoteRecoder.DailyTopFinishedLevel); ; } }


	public LevelWinInfo lastLevelWinInfo { get { return _lastLevelWinInfo; } }
	private LevelWinInfo _lastLevelWinInfo;

	/// <summary>
	/// No flat index is stored; it is rebuilt from the pack and sub-level on every read.
	/// </summary>
	public int SelectedLevel { get { return levelMgr.ConvertToLevel(SelectedMainLevel,selectedSubLevel); } }
	private int selectedMainLevel;
	private int selectedSubLevel;

	/// <summary>
	/// Splits a flat level index back into the pack and sub-level fields through levelMgr.
	/// </summary>
	private void SetSelectedLevel(int level) {
		levelMgr.ConvertToPackAndSubLevel(level, out selectedMainLevel, out selectedSubLevel);

	}


	public int SelectedMainLevel {
		get {
			return selectedMainLevel;
		}
		set {
			selectedMainLevel = value;
		}
	}
	public int SelectedSubLevel
	{
		get
		{
			return selectedSubLevel;
		}
		set
		{
			selectedSubLevel = value;
		}
	}

	/// <summary>
	/// Moves the selection forward, raises the local record only when the new level is beyond it,
	/// then brings the remote record into line with the local one.
	/// </summary>
	private void IncreaseLevel(int count = 1, bool saveNow = true)
	{
		// Advancing through the flat index lets levelMgr carry the selection over into the next
		// pack.
		SetSelectedLevel(SelectedLevel + count);

		// Replaying an older level never lowers the stored record.
		if (SelectedLevel > localRecoder.Level) {
			localRecoder.Level = SelectedLevel;
			if (saveNow) SaveRecoderToLocal();
		}

		// Remote is set whenever the two differ, in either direction: remote 20 with local 18
		// becomes 18 and is posted.
		if (remoteRecoder.Level != localRecoder.Level) {
			remoteRecoder.Level = localRecoder.Level;
			if (saveNow) PostRecoderToRemote();
		}


	}
	/// <summary>
	/// Uses &gt;= because TopLevel is the highest unlocked level, so equality means the player is
	/// on the newest level.
	/// </summary>
	public bool IsNewLevel() { return SelectedLevel >= TopLevel; }
	private bool IsAllLevelFinished() { return SelectedLevel >= GameApp.levelMgr.levelCount; }
	private bool IsMainLevelFinished() { return GameApp.levelMgr.IsLastLevelOfPack(SelectedLevel); }

	//---- 每日動態處理
	public bool IsCurrentDailyLevelUnReached() { return levelMgr.CurrentDailyLevel > localRecoder.DailyTopReachedLevel; }
	/// <summary>
	/// True when the current daily index is below the highest one already reached.
	/// </summary>
	public bool IsCurrentDailyLevelStrange() { return levelMgr.CurrentDailyLevel < localRecoder.DailyTopReachedLevel; }
	/// <summary>
	/// Each record is raised, and saved or posted, only when the current daily index is larger than
	/// its own value.
	/// </summary>
	public void SaveDailyTopReachedLevel() {
		if (levelMgr.CurrentDailyLevel > localRecoder.DailyTopReachedLevel) {
			localRecoder.DailyTopReachedLevel = levelMgr.CurrentDailyLevel;
			SaveRecoderToLocal();
		}
		
		if (levelMgr.CurrentDailyLevel > remoteRecoder.DailyTopReachedLevel) {
			remoteRecoder.DailyTopReachedLevel = levelMgr.CurrentDailyLevel;
			PostRecoderToRemote();
		}
	}
	/// <summary>
	/// Requires the level to beat both records: with local 5, remote 7 and level 6 there is no
	/// reward.
	/// </summary>
	private bool isRewardDailyLevel(int dailyLevel) {
		return dailyLevel  > localRecoder.DailyTopFinishedLevel && dailyLevel  > remoteRecoder.DailyTopFinishedLevel;
	}
	public void SaveDailyTopFinishedLevel(int saveDailyLevel) {
		if (saveDailyLevel > localRecoder.DailyTopFinishedLevel) {
			localRecoder.DailyTopFinishedLevel = saveDailyLevel;
			SaveRecoderToLocal();
		}

		if (saveDailyLevel > remoteRecoder.DailyTopFinishedLevel) {
			remoteRecoder.DailyTopFinishedLevel = saveDailyLevel;
			PostRecoderToRemote();
		}
	}

	private string _fetchedPuzzleID;
	public string fetchedPuzzleID {
		get { return _fetchedPuzzleID; }
		set { _fetchedPuzzleID = value; }
	}

	/// <summary>
	/// Converts the base-32 ID string into an integer through GameUtils.
	/// </summary>
	public int fetchedPuzzleID_Base10 {
		get { return GameUtils.Base32To10(this._fetchedPuzzleID); }
	}

	 LevelInfo _fetchedPuzzle;

	//---- 過關動態處理
	public LevelWinInfo HandleNormalLevelUp(int tryPressCount, float packRewardAlertDelay = 0.017f) {
		// Every flag is captured before IncreaseLevel runs, because that call moves SelectedLevel
		// and would change the answers.
		LevelWinInfo lastLevelWinInfo = new LevelWinInfo();
		lastLevelWinInfo.Mode = (int)GameMode.Normal;

		lastLevelWinInfo.SelectedLevel = SelectedLevel;
		lastLevelWinInfo.SelectedSubLevel = SelectedSubLevel;
		lastLevelWinInfo.SelectedMainLevel = SelectedMainLevel;

		lastLevelWinInfo.IsNewLevel = IsNewLevel();
		lastLevelWinInfo.IsMainLevelFinished = IsMainLevelFinished();
		lastLevelWinInfo.IsAllLevelFinished = IsAllLevelFinished();
		// Fills the two score slots of Score through out parameters.
		levelMgr.ScoreGetByLevel(SelectedMainLevel, SelectedSubLevel, out lastLevelWinInfo.Score[0], out lastLevelWinInfo.Score[1]);

		//---通關獎勵
		if (!IsAllLevelFinished() &&
			lastLevelWinInfo.IsNewLevel &&
			lastLevelWinInfo.IsMainLevelFinished) {

			//可以配置多個不同的獎勵分隔，這個作為獎勵一
			string levelup_reward_per = AY_Data.GetString("appparams", "levelup_reward_per", ParamsUtils.GetDefault<string>("levelup_reward_per"));
			// A single value such as "4" is used as both start and period, giving rewards at packs
			// 4, 8, 12; "3-2" gives start 3 and period 2.
			string[] levelup_reward_pers = levelup_reward_per.Split(new char[] { '-' }, System.StringSplitOptions.RemoveEmptyEntries);
			int LevelUpRewardStart = 1;
			int LevelUpRewardPer = 1;
			if (levelup_reward_pers.Length >= 1)
			{
				int.TryParse(levelup_reward_pers[0], out LevelUpRewardStart);
				int.TryParse(levelup_reward_pers[0], out LevelUpRewardPer);
			}
			//這個作為獎勵二
			if (levelup_reward_pers.Length >= 2)
			{
				int.TryParse(levelup_reward_pers[0], out LevelUpRewardStart);
				int.TryParse(levelup_reward_pers[1], out LevelUpRewardPer);
			}
			//保證最低值
			LevelUpRewardStart = Mathf.Max(1, LevelUpRewardStart);
			// A failed TryParse leaves 0, so both values are clamped to 1, which also keeps the
			// modulo below from dividing by zero.
			LevelUpRewardPer = Mathf.Max(1, LevelUpRewardPer);

			if (SelectedMainLevel >= LevelUpRewardStart)
			{
				// With start 3 and period 2, packs 3, 5 and 7 pay out; pack 4 gives (4-3)%2 = 1
				// and does not.
				if ((SelectedMainLevel == LevelUpRewardStart || (SelectedMainLevel - LevelUpRewardStart) % LevelUpRewardPer == 0))
				{
					lastLevelWinInfo.HasMainLevelReward = true;
					int hint_count = AY_Data.GetInt("appparams", "levelup_reward", ParamsUtils.GetDefault<int>("levelup_reward"));
					HintMgr.IncreaseHint(hint_count, AY_ItemMgr.GET_ITEM_SOURCE_GIVEN, hint_count + "_0", packRewardAlertDelay);
				}
			}
			
		}

		// Tracks the level that was just won, before the selection advances.
		AY_GTA.TrackeventLevelEnd(1, this.SelectedMainLevel, tryPressCount, this.SelectedLevel);

		if (IsNewLevel() && IsMainLevelFinished())
		{
			// TopMainLevel is still the value from before IncreaseLevel, so the +1 names the pack
			// being unlocked.
			AY_GTA.TrackeventStageUnlock(((this.TopMainLevel + 1)) + "_" + AY_Localization.GetText("MainLevelN" + ((this.TopMainLevel + 1)), "FinishGame"), "0", "2");
		}
		
		// Saves the new record locally and posts it remotely.
		IncreaseLevel(1);

		ADHelper.ShowADInterstitial();

		// Kept so the lastLevelWinInfo property can return it after this call.
		_lastLevelWinInfo = lastLevelWinInfo;

		return lastLevelWinInfo;
	}

	
    /// <summary>
    /// Daily wins never touch the normal level selection; the pack and sub-level fields of the
    /// result are left at 0.
    /// </summary>
    public LevelWinInfo HandleDailyLevelWin(int dailyLevel, int mapSize, int tryPressCount)
    {
		LevelWinInfo lastLevelWinInfo = new LevelWinInfo();
		lastLevelWinInfo.Mode = (int)GameMode.Daily;
		lastLevelWinInfo.SelectedLevel = dailyLevel;
		lastLevelWinInfo.SelectedSubLevel = 0;
		lastLevelWinInfo.SelectedMainLevel = 0;
		lastLevelWinInfo.IsNewLevel = false;
		lastLevelWinInfo.IsMainLevelFinished = false;
		lastLevelWinInfo.IsAllLevelFinished = false;

		// The reward check must come before SaveDailyTopFinishedLevel, which would otherwise raise
		// the records and block the reward.
		if (isRewardDailyLevel(dailyLevel))
		{
			int hint_count = AY_Data.GetInt("appparams", "dp_reward_hint", ParamsUtils.GetDefault<int>("dp_reward_hint"));
			HintMgr.IncreaseHint(hint_count, AY_ItemMgr.GET_ITEM_SOURCE_GIVEN, hint_count + "_0", 0.017f);
		}

		SaveDailyTopFinishedLevel(dailyLevel);
        NotificationMgr.ModifyDailyNotificationOnDailyFinished();

        // Passes mapSize and 0 in the positions where a normal win passes the pack and the flat
        // level.
        AY_GTA.TrackeventLevelEnd(1, mapSize, tryPressCount, 0);
        ADHelper.ShowADInterstitial();

		_lastLevelWinInfo = lastLevelWinInfo;

		return lastLevelWinInfo;
    }


	/// <summary>
	/// Reports the pass under fetchedPuzzleID, so that property has to be set before the win is
	/// handled.
	/// </summary>
	public LevelWinInfo HandleFetchedLevelWin(int mapSize, int tryPressCount)
	{
		LevelWinInfo lastLevelWinInfo = new LevelWinInfo();
		lastLevelWinInfo.Mode = (int)GameMode.Fetched;
		lastLevelWinInfo.SelectedLevel = 0;
		lastLevelWinInfo.SelectedSubLevel = 0;
		lastLevelWinInfo.SelectedMainLevel = 0;
		lastLevelWinInfo.IsNewLevel = false;
		lastLevelWinInfo.IsMainLevelFinished = false;
		lastLevelWinInfo.IsAllLevelFinished = false;

		AY_GTA.TrackeventLevelEnd(1, mapSize, tryPressCount, 0);
		AY_Puzzle.PassPuzzle(fetchedPuzzleID, null);
		ADHelper.ShowADInterstitial();

		_lastLevelWinInfo = lastLevelWinInfo;

		return lastLevelWinInfo;
	}


	/// <summary>
	/// Returns 3 when the daily level is not reasonable, 0 or 1 for an effective level not yet
	/// reached or already reached, and otherwise 4 when the current index is below the reached one,
	/// 2 when the current level is finished, else 5.
	/// </summary>
	public int GetDailyLevelState()
	{
		int daily_level_state = 0;
		if (!levelMgr.IsReasonableDailyLevel)
		{
			daily_level_state = 3;
		}
		else if (levelMgr.IsEffectiveDailyLevel)
		{
			if (IsCurrentDailyLevelUnReached()) daily_level_state = 0;
			else daily_level_state = 1;
		}
		else
		{
			daily_level_state = 5;
			if (IsCurrentDailyLevelStrange()) daily_level_state = 4;
			else if (levelMgr.IsCurrentLevelFinished) daily_level_state = 2;
		}
		return daily_level_state;
	}

	/// <summary>
	/// Reads a stored hint record and returns whether the level is solved and how many hints were
	/// used; with no record both stay false and 0.
	/// </summary>
	public void HintGetLevelUsedCount(string levelCateg, int level, out bool isSolved, out int hintCount)
	{
		hintCount = 0;
		isSolved = false;
		// "n" is the sentinel for no stored record, and the code expects any stored record to be
		// non-empty.
		string recodeString = AY_Data.GetString(levelCateg, level.ToString(), "n");

		if (recodeString != "n")
		{
			// The last character of the record marks the solved state.
			isSolved = recodeString[recodeString.Length - 1] == '1' ? true : false;
			hintCount = 0;
			//若為普通紀錄
			if (recodeString[0] != 'q')
			{
				// The first Length/2 - 1 characters are single digits that are summed: in a
				// 6-character record "12" is summed to 3.
				string hintNoString = recodeString.Substring(0, (recodeString.Length / 2) - 1);
				for (int i = 0; i < hintNoString.Length; i++)
				{
					hintCount += int.Parse(hintNoString[i].ToString());
				}
			}
			//快捷紀錄
			else
			{
				// With 7 '_'-separated parts, (7-3)/2 = 2, so parts 1 and 2 are summed; int.Parse
				// throws on a part that is not numeric.
				string[] hintNoString = recodeString.Split('_');
				for (int i = 0; i < (hintNoString.Length - 3) / 2; i++)
				{
					hintCount += int.Parse(hintNoString[i + 1]);
				}
			}
		}
	}

	public void HintGetLevelUsedCount(int mainLevel, int subLevel, out bool isSolved, out int hintCount)
	{
		// Converts pack and sub-level to the flat index that keys records in "hintrecorder".
		int level = GameApp.levelMgr.ConvertToLevel(mainLevel,subLevel);
		HintGetLevelUsedCount("hintrecorder", level, out isSolved, out hintCount);
	}

    //---- 進程管理
    #region Process Functions

    private void SaveRecoderToLocal()
    {
        // Only the last of the three writes asks for an immediate save, so all three values are
        // persisted together.
        AY_Data.SetInt("apprecorder", RecordKey.Level, localRecoder.Level, false);
        AY_Data.SetInt("apprecorder", RecordKey.DailyTopReachedLevel, localRecoder.DailyTopReachedLevel, false);
        AY_Data.SetInt("apprecorder", RecordKey.DailyTopFinishedLevel, localRecoder.DailyTopFinishedLevel, true);
	}

    public void GetLocalRecoder()
    {
        // On first run the defaults are written so the reads below find stored values.
        if (!AY_Data.GetBool("eventrecorder", RecordKey.FirstRun, false))
        {
			AY_Data.SetBool("eventrecorder", RecordKey.FirstRun, true, true);
            AY_Data.SetInt("apprecorder", RecordKey.Level, 1, true);
            AY_Data.SetInt("apprecorder", RecordKey.DailyTopReachedLevel, levelMgr.InitTopReachedLevel, true);
            AY_Data.SetInt("apprecorder", RecordKey.DailyTopFinishedLevel, levelMgr.InitTopFinishedLevel, true);
        }
        localRecoder.Level = AY_Data.GetInt("apprecorder", RecordKey.Level, 1);
        localRecoder.DailyTopReachedLevel = AY_Data.GetInt("apprecorder", RecordKey.DailyTopReachedLevel, levelMgr.InitTopReachedLevel);
		localRecoder.DailyTopFinishedLevel = AY_Data.GetInt("apprecorder", RecordKey.DailyTopFinishedLevel, levelMgr.InitTopFinishedLevel);
	}

	/// <summary>
	/// 如果版本進程修復的版本 大於 玩家過去的紀錄   就修復一關
	/// </summary>
	public void TryFixProcess()
	{
		// Adds one to the stored level when the version before the update is older than the
		// configured value.
		int processFixVer = AY_Data.GetInt("gameparams", "process_fix_ver", ParamsUtils.GetDefault<int>("process_fix_ver"));
		if (AY_RalbeVex.GetVersionBeforeUpdate() < processFixVer)
		{
			// A missing level defaults to 0 here before the +1, and GetLocalRecoder reloads so the
			// in-memory record picks up the change.
			AY_Data.SetInt("apprecorder", RecordKey.Level, AY_Data.GetInt("apprecorder", RecordKey.Level, 0) + 1, true);
			GetLocalRecoder();
		}
	}

    /// <summary>
    /// Only Level is sent, and it is stored one lower than the in-memory value; GetRemoteRecoder
    /// adds the 1 back.
    /// </summary>
    private void PostRecoderToRemote()
    {
        // Posting is skipped when there is no user id.
        if (AY_Facebook.GetUserId() != null)
        {
            Dictionary<string, int> data = new Dictionary<string, int>();
            data.Add(RecordKey.Level, remoteRecoder.Level - 1);

			//!!!注意!!!要扣回去
			AY_Api.SetLargeFBData(AY_Facebook.GetUserId(), data);
        }
    }
    
    /// <summary>
    /// Loads the remote Level after a connection check; the callback gets false when the connection
    /// fails or the response is empty.
    /// </summary>
    public void GetRemoteRecoder(Action<bool> callback = null)
		{
		AY_Facebook.CheckConnect((success) =>
		{
			if (success)
			{
				List<string> userFBIds = new List<string>() {AY_Facebook.me.fbId};
				List<string> keys = new List<string> {RecordKey.Level};

				AY_Api.GetFBData(userFBIds, keys,
					(JsnString) =>
					{
						if (string.IsNullOrEmpty(JsnString))
						{
							// An empty response is treated as having no remote record.
							remoteRecoder.Level = 1;
							if (callback != null) callback(false);
						}
						else
						{
							var node = SimpleJSON.JSON.Parse(JsnString);
							remoteRecoder.Level = node["response"][AY_Facebook.me.fbId][RecordKey.Level].AsInt + 1; // stored as Level - 1 (PostRecoderToRemote)
							if (callback != null) callback(true);
						}
					});
			}
			else
			{
				if (callback != null) callback(false);
			}
		});
	}

	/// <summary>
	/// The callback runs only on the remote path, and the local load waits for the remote result so
	/// that both records are ready when it fires.
	/// </summary>
	public void InitData(bool requireRemote = false, Action<bool> callback = null)
	{
        if (requireRemote)
        {
            GetRemoteRecoder((success) =>
            {
                GetLocalRecoder();
				if (callback != null) callback(success);
            });
        }
        else
        {
            GetLocalRecoder();
		}
	}


	/// <summary>
	/// Updates an existing entity in place, or adds a new one for a new key.
	/// </summary>
	private void UpdateRemoteCache(string key, string value) {
		DataEntity entity;
		if (remoteCache.ContainsKey(key)) {
			remoteCache [key].value = value;
		} else {
			entity = new DataEntity(value);
			remoteCache.Add (key, entity);
		}
	}

	/// <summary>
	/// Types other than bool, int, float and string are ignored without any write.
	/// </summary>
	public void SetMeData<T>(string category, string key, T value, bool saveNow = true)
	{
		if (typeof(T) == typeof(bool))
		{
			AY_Data.SetBool(category, key, (bool)(object)value, saveNow);
		}
		else if (typeof(T) == typeof(int))
		{
			AY_Data.SetInt(category, key, (int)(object)value, saveNow);
		}
		else if (typeof(T) == typeof(float))
		{
			AY_Data.SetFloat(category, key, (float)(object)value, saveNow);
		}
		else if (typeof(T) == typeof(string))
		{
			AY_Data.SetString(category, key, (string)(object)value, saveNow);
		}
	}

	/// <summary>
	/// Unboxes through object to pass the generic value on to the typed AY_Data call.
	/// </summary>
	public T GetMeData<T>(string category, string key, T defaultValue)
	{
		if (typeof(T) == typeof(bool))
		{
			return (T)(object)AY_Data.GetBool(category, key, (bool)(object)defaultValue);
		}
		else if (typeof(T) == typeof(int))
		{
			return (T)(object)AY_Data.GetInt(category, key, (int)(object)defaultValue);
		}
		else if (typeof(T) == typeof(float))
		{
			return (T)(object)AY_Data.GetFloat(category, key, (float)(object)defaultValue);
		}
		else if (typeof(T) == typeof(string))
		{
			return (T)(object)AY_Data.GetString(category, key, (string)(object)defaultValue);
		}

		// Reached only for unsupported types, so the caller's default is not returned.
		return default(T);
	}

    /// <summary>
    /// Reads the value stored remotely under "category_key" for the current user; a null response
    /// reports false with default(T).
    /// </summary>
    public void GetMeRemoteData<T>(string category, string key, T defaultValue, Action<bool, T> callback)
    {
		string remoteKey = category + "_" + key;

		List<string> userPlayerIds = new List<string>() { AY_Facebook.me.fbId };
		List<string> keys = new List<string>() { remoteKey };
		AY_Api.GetFBData(userPlayerIds, keys,
			(JsnString) =>
			{
				if (JsnString == null)
				{
					if (callback != null) callback(false, default(T));
				}
				else
				{
					var node = SimpleJSON.JSON.Parse(JsnString);
					T value = default(T);

					//如果request不到資料「理論存在」，會無法request api 故則沒有callback
					//解決方法就是如果request不到資料，則是直接填default Value
					if (node["response"].Count == 0)
					{
						//預設資料是bool轉字串
						string defaultData = string.Empty;
						if (typeof(T) == typeof(bool))
						{
							// Bool defaults are stored as "1" or "0", which DataEntity.ToBool
							// reads back correctly.
							defaultData = ((bool)(object)defaultValue) ? "1" : "0";
						}
						else
						{
							defaultData = defaultValue.ToString();
						}
						// The default is cached and written to the server so that later reads find
						// a stored value.
						UpdateRemoteCache(remoteKey, defaultData);

						AY_Api.SetFBData(AY_Facebook.me.fbId, new Dictionary<string, string>() { { remoteKey, defaultData } });
						value = defaultValue;
					}
					else
					{
						//目前已知程式中的狀況會遇到0、1、2，分別是錯誤、找不到、成功的狀況
						string remoteValue = node["response"][AY_Facebook.me.fbId][remoteKey];

						// Values of unsupported types stay at default(T) but are still reported as
						// success.
						if (typeof(T) == typeof(bool))
						{
							value = (T)(object)DataEntity.ToBool(remoteValue);
						}
						else if (typeof(T) == typeof(int))
						{
							value = (T)(object)DataEntity.ToInt(remoteValue);
						}
						else if (typeof(T) == typeof(float))
						{
							value = (T)(object)DataEntity.ToFloat(remoteValue);
						}
						else if (typeof(T) == typeof(string))
						{
							value = (T)(object)remoteValue;
						}
					}

					if (callback != null) callback(true, value);
				}
			});
    }

    
    #endregion

    /// <summary>
    /// Runs the action once, the first time, and marks the event done whatever the action does.
    /// </summary>
    public void ConditionEvent(string eventName, Action conditionEvent)
    {
        if (!GetMeData("eventrecorder", eventName, false))
        {
            conditionEvent.Invoke();
            SetMeData("eventrecorder", eventName, true);
        }
    }

    /// <summary>
    /// Marks the event done only when the function returns true, so a false result lets it run
    /// again on the next call.
    /// </summary>
    public void ConditionEvent(string eventName, Func<bool> conditionEvent, int isBoolcallback = 0)
    {
        if (!GetMeData("eventrecorder", eventName, false))
        {
            if (conditionEvent.Invoke())
            {
                SetMeData("eventrecorder", eventName, true);
            }
        }
	}


	/// <summary>
	/// Holds a raw string and converts it on demand; nulls and unparsable text give false, 0, 0f or
	/// null.
	/// </summary>
	public class DataEntity
	{
		public string value;

		public DataEntity(string value = null) { this.value = value; }

		/// <summary>
		/// Accepts "1" or "true" in any letter case.
		/// </summary>
		public static bool ToBool(object data) {
			bool result = false;
			if (data != null) {
				if (data.ToString() == "1" || ((string)data).ToLower() == "true") result = true;
			}
			return result;
		}
		/// <summary>
		/// TryParse leaves the result at 0 when parsing fails.
		/// </summary>
		public static int ToInt(object data) {
			int result = 0;
			if (data != null) {
				int.TryParse((string)data, out result);
			}
			return result;
		}
		public static float ToFloat(object data) {
			float result = 0f;
			if (data != null) {
				float.TryParse((string)data, out result);
			}
			return result;
		}
		public static string ToString(object data) {
			string result = null;
			if (data != null) {
				result = (string)data;
			}
			return result;
		}

		public int AsInt { get { return ToInt(this.value); } }
		public bool AsBool { get { return ToBool(this.value); } }
		public string AsString { get { return ToString(this.value); } }
		public float AsFloat { get { return ToFloat(this.value); } }
	}


	/// <summary>
	/// The defaults match a fresh player: level 1, daily reached 1, daily finished 0.
	/// </summary>
	public class PlayerRecoder
	{
		public int Level = 1;
		public int DailyTopReachedLevel = 1;
		public int DailyTopFinishedLevel = 0;

		public int MainLevel { get { return GameApp.levelMgr.ConvertToPack(Level); } }
		public int SubLevel { get { return GameApp.levelMgr.ConvertToSubLevel(Level); } }
	}

	/// <summary>
	/// Mode holds a GameMode value cast to int; Score is filled only for normal-mode wins.
	/// </summary>
	public class LevelWinInfo
	{
        public int Mode;
		public int SelectedLevel;
		public int SelectedSubLevel;
		public int SelectedMainLevel;
		public bool IsNewLevel;
		public bool IsMainLevelFinished;
		public bool IsAllLevelFinished;
		public bool HasMainLevelReward;
		public int[] Score = new int[2];
    }
}
