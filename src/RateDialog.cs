using SYVORIX.UIFrame;

/// <summary>
/// Rating prompt that WinMainLevelScreen opens after a pack named in req_rate_packs. Rating and
/// writing to support both stop later prompts (RateHelper records the click).
/// </summary>
public class RateDialog : AY_DialogView
{
	protected override void InitButton()
	{
		BtnActions.Add("btn_Rate", BtnRate);
		BtnActions.Add("btn_Email", BtnEmail);
		BtnActions.Add("btn_Close", BtnClose);
		BtnActions.Add("btn_AndroidBack", BtnClose);

		base.InitButton();
	}

	private void BtnRate()
	{
		RateHelper.HandleRateBtnClicked("btn_Rate");
		Close(1);
	}

	private void BtnEmail()
	{
		RateHelper.HandleEmailBtnClickedWithRate();
		Close(0);
	}

	private void BtnClose()
	{
		Close(0);
	}
}
