using UnityEngine;
using RalbeVex.Public;
using SYVORIX.UIFrame;

/// <summary>
/// Shows its questions one at a time; every question panel has the answer buttons btn_Answer1..3.
/// Each answer is tracked, and completing the last question gives the reward once.
/// </summary>
public class QuestionnaireDialog : AY_DialogView
{
	[SerializeField] private GameObject[] m_Questions;

	private int m_Current;

	public override void OnLoad(object args)
	{
		base.OnLoad(args);

		RateHelper.HandleQuestionnaireBegin();
		ShowQuestion(0);
	}

	protected override void InitButton()
	{
		BtnActions.Add("btn_Answer1", () => Answer(0));
		BtnActions.Add("btn_Answer2", () => Answer(1));
		BtnActions.Add("btn_Answer3", () => Answer(2));
		BtnActions.Add("btn_Close", BtnClose);
		BtnActions.Add("btn_AndroidBack", BtnClose);

		base.InitButton();
	}

	private void Answer(int option)
	{
		RateHelper.TrackQuestionCmpl(m_Current, option);
		if (m_Current + 1 < m_Questions.Length)
		{
			ShowQuestion(m_Current + 1);
			return;
		}
		RateHelper.TrackQuestionnaireCmpl("btn_Answer", m_Questions.Length, 1);
		if (!AY_Data.GetBool("apprecorder", RecordKey.QuCmpl, false))
		{
			RateHelper.HandleQuestionnaireCmpl();
		}
		Close(1);
	}

	private void BtnClose()
	{
		RateHelper.TrackQuestionnaireCmpl("btn_Close", m_Current, 0);
		Close(0);
	}

	private void ShowQuestion(int index)
	{
		m_Current = index;
		for (int i = 0; i < m_Questions.Length; i++)
		{
			m_Questions[i].SetActive(i == index);
		}
	}
}
