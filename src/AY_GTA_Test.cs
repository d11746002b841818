/*
 * Each public method fires one AY_GTA tracking event with fixed test values, shows or hides a
 * child popup, or sets a stored flag. Start initialises AY_RalbeVex, then AY_GTA, then records
 * entering the start page.
 */
using UnityEngine;
using RalbeVex.Public;
using SimpleJSON;

public class AY_GTA_Test : MonoBehaviour
{
    void Start()
    {
        AY_RalbeVex.Init();
        // Item counts are read before AY_GTA.Init so the tracker starts with the current stock.
        var jsonData = JSONNode.Parse("{}");
        jsonData["items"]["hint"].AsInt = AY_ItemMgr.GetItemCount("hint");
        AY_GTA.Init(jsonData);
        AY_GTA.TrackeventScreenEnter("StartPage");
    }
    
    public void Play()
    {
        AY_GTA.TrackeventStartClick("Play");
    }
    public void PopShow()
    {
        // FindChild searches direct children only; if no child is named PopTest it returns null
        // and this line throws.
        this.transform.FindChild("PopTest").gameObject.SetActive(true);
    }
    public void PopShowOff()
    {
        this.transform.FindChild("PopTest").gameObject.SetActive(false);
    }
    public void LevelBegain()
    {
        AY_GTA.TrackeventLevelBegin(1, 0, string.Empty);
    }
    public void LevelEnd()
    {
        AY_GTA.TrackeventLevelEnd(0, 0, 0, 0);
    }
    public void IapBegain()
    {
        var itemInfo = JSONNode.Parse("{iap_price: $1.99}");
        AY_GTA.TrackeventIapBegin("hint_1", itemInfo, "iapMethod");
    }
    public void IapEnd()
    {
        var itemInfo = JSONNode.Parse("{iap_price: $1.99}");
        AY_GTA.TrackeventIapEnd("hint_1", itemInfo, 1, "iapMethod", "iapDetail", "iapReason");
        // The purchase-end event is followed by an item-gained event for 10 hints.
        AY_GTA.TrackeventItemGot("hint", 10);
    }
    public void Set()
    {
        AY_GTA.TrackeventSetNotificationsOn();
    }
    public void TClose()
    {
        AY_Data.SetBool("sys", "tclose", true);
    }
}
