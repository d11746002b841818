using UnityEngine;
using RalbeVex.Public;
using SimpleJSON;


public class AY_Iap_Test : MonoBehaviour
{
    void Start()
    {
        // AY_RalbeVex.Init is never called here, unlike the other scenes; only the purchase
        // manager is set up.
        AY_IAPMgr.Init();
        var jsonData = JSONNode.Parse("{}");
        jsonData["items"]["hint"].AsInt = AY_ItemMgr.GetItemCount("hint");
        AY_GTA.Init(jsonData);
    }
}
