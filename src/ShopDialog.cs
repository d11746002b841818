using RalbeVex.Public;
using SimpleJSON;
using SYVORIX.UIFrame;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lists the goods (Data/goods), one copy of the item template each, named by goods id. A bought
/// item closes the dialog with detail 1; btn_Close or the back key closes it with 0.
/// </summary>
public class ShopDialog : AY_DialogView
{
	[SerializeField] private GameObject m_ItemTemplate;

	public override void OnInit()
	{
		base.OnInit();
		JSONNode goods = JSONNode.Parse(AY_File.ReadFromResources("Data/goods"));
		foreach (string goodsId in goods.Keys)
		{
			GameObject item = Instantiate(m_ItemTemplate);
			item.name = goodsId;
			item.transform.SetParent(m_ItemTemplate.transform.parent, false);
			item.SetActive(true);
			item.GetComponentInChildren<Text>().text = AY_ItemMgr.GetGoodCountByID(goodsId) + " " + AY_ItemMgr.GetDestItemByID(goodsId);
			string id = goodsId;
			item.GetComponent<Button>().onClick.AddListener(() => Buy(id));
		}
	}

	protected override void InitButton()
	{
		BtnActions.Add("btn_Close", () => Close(0));
		BtnActions.Add("btn_AndroidBack", () => Close(0));
		base.InitButton();
	}

	private void Buy(string goodsId)
	{
		AY_ItemMgr.BuyItem(goodsId, (ret) =>
		{
			if (ret == 0)
			{
				Close(1);
			}
		});
	}
}
