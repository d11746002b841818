using UnityEngine;
using UnityEngine.UI;
using SYVORIX.UIFrame;
using RalbeVex.Public;

/// <summary>
/// The player types a puzzle id; the fetched puzzle opens on PlayGroundScreen. A failed fetch
/// is told in the message text and the dialog stays open.
/// </summary>
public class FetchPuzzleDialog : AY_DialogView
{
	public InputField m_IdInput;
	public Text m_MessageText;

	protected override void InitButton()
	{
		BtnActions.Add("btn_OK", BtnFetch);
		BtnActions.Add("btn_Close", BtnClose);
		BtnActions.Add("btn_AndroidBack", BtnClose);
		base.InitButton();
	}

	void BtnClose()
	{
		Close(0);
	}

	void BtnFetch()
	{
		string puzzleId = m_IdInput.text.Trim().ToLowerInvariant();
		if (string.IsNullOrEmpty(puzzleId))
		{
			m_MessageText.text = "Please enter a puzzle ID.";
			return;
		}
		m_MessageText.text = string.Empty;
		SetDisable();
		AY_ViewManager.SetLoadingHud(true);
		AY_Puzzle.FetchPuzzle(puzzleId, (ret, puzzleJson) =>
		{
			AY_ViewManager.SetLoadingHud(false);
			SetEnable();
			SimpleJSON.JSONNode json = ret == 0 ? SimpleJSON.JSON.Parse(puzzleJson) : null;
			if (json == null)
			{
				m_MessageText.text = ret == 2 ? "Please check your network and try again later." : "Puzzle " + puzzleId + " was not found.";
				return;
			}
			GameApp.player.fetchedPuzzle = new LevelInfo(json, 1);
			GameApp.player.fetchedPuzzleID = puzzleId;
			GameApp.Mode = GameMode.Fetched;
			Close(1);
			viewManager.GotoScreen("PlayGroundScreen", GetEffectParam("PlayGroundScreen", viewName, SCREEN_FORWARD));
		});
	}
}
