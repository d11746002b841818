using System.Reflection;
using RalbeVex.Public;
using SimpleJSON;
using SYVORIX.UIFrame;

/// <summary>
/// The game's start object: initialises the libraries, the level data and the player's records,
/// the purchase and ads managers and the view manager, then opens HomeScreen. It lives for the
/// whole run and hosts coroutines that must outlive screens.
/// </summary>
public class GameApp : AY_BaseGameApp
{
	public static GameApp Instance { get; private set; }
	public static Player player { get; private set; }
	public static LevelMgr levelMgr { get; private set; }
	public static GameMode Mode { get; set; }
	public static bool NewVersionFirstRun { get; private set; }

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
		DontDestroyOnLoad(gameObject);

		AY_RalbeVex.Init();
		// HomeScreen marks each version as run; until then this is the first run of this version.
		NewVersionFirstRun = !AY_Data.GetBool("apprecorder", "VersionRun" + AY_Data.GetInt("appcfg", "ver", 0), false);

		levelMgr = new LevelMgr();
		player = new Player();
		player.InitData();

		AY_GTA.Init(JSONNode.Parse("{\"items\":{\"hint\":" + HintMgr.hintCount + "}}"));
		// The purchase manager first: the ads handlers read its product keys.
		AY_IAPMgr.Init();
		AY_AdsUtils.Init();
		ADHelper.Init();
		AY_Notification.Init();
		AY_AudioMgr.Init();

		AY_ViewManager viewManager = gameObject.AddComponent<AY_ViewManager>();
		viewManager.Init();
		viewManager.GotoScreen("HomeScreen");
	}

	/// <summary>
	/// Redeem actions the library leaves to the game ("super" and game-defined ones): an
	/// item_name and value given with the action go to the player's items.
	/// </summary>
	protected override void DealRedeemAction(JSONNode action)
	{
		if (action["item_name"] != null && action["value"] != null)
			AY_ItemMgr.ReceiveItem(action["item_name"].Value, action["value"].AsInt, null, AY_ItemMgr.GET_ITEM_SOURCE_REDEEM);
	}

	// A debug command (AY_Backdoor) names one of the player's bool test flags.
	protected override bool OnSetDebugFlag(string flag, bool value)
	{
		FieldInfo field = typeof(Player).GetField(flag);
		if (field == null || field.FieldType != typeof(bool))
		{
			return false;
		}
		field.SetValue(player, value);
		return true;
	}
}
