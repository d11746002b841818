using UnityEngine;
using SYVORIX.UIFrame;
using RalbeVex.Public;

/// <summary>
/// Facebook entry points of the screens: the leaderboard and the invite dialog both log in first.
/// </summary>
public static class FBHelper
{
	/// <summary>
	/// After login the remote progress is read (Player.InitData(true)), then LeaderBoardScreen opens.
	/// </summary>
	public static void ShowLeaderBoard()
	{
		AY_ViewManager.SetLoadingHud(true);
		AY_Facebook.CheckConnect((success) =>
		{
			if (!success)
			{
				AY_ViewManager.SetLoadingHud(false);
				return;
			}
			GameApp.player.InitData(true, (remote) =>
			{
				AY_ViewManager.SetLoadingHud(false);
				AY_ViewManager.main.GotoScreenForward("LeaderBoardScreen");
			});
		});
	}

	public static void ShowInviteDlg()
	{
		AY_Facebook.CheckConnect((success) =>
		{
			if (success)
			{
				AY_Facebook.InviteFriends("Invite friends", "Come and solve word puzzles with me!", (sent) =>
				{
					AY_EventDispatcher.Instance.Dispatch(GameEventType.DoInviteBtnUpdate, sent);
				});
			}
		});
	}
}
