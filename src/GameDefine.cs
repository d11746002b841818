/*
 * String constants for game event types, whose values differ from their constant names, plus a
 * three-mode GameMode enum.
 */
using UnityEngine;

/// <summary>
/// 游戏消息类型定义
/// </summary>
public static class GameEventType
{
    //SocialManager.SendGameRequest会发的完成事件
    public const string DoInviteBtnUpdate = "SetDoInviteBtn";

	public const string AD_INTERSTITIAL_HIDE = "adinterstitial_hide";
	public const string AD_BANNER_HIDE = "adbanner_hide";
	public const string AD_BANNER_SHOW = "adbanner_show";
}

public enum GameMode
{
	Normal =0,
	Daily =1,
	Fetched=2
}
