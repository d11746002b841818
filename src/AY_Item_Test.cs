/*
 * Start sets up the purchase manager and AY_GTA with the current hint count. OnGUI shows buttons
 * that set or clear AY_IAPMgr.isTestMode and that buy item hint_1, logging the result.
 */
using UnityEngine;
using UnityEngine.UI;
using RalbeVex.Public;
using SimpleJSON;

public class AY_Item_Test : MonoBehaviour
{


    void Start()
    {
        AY_IAPMgr.Init();
        var jsonData = JSONNode.Parse("{}");
        jsonData["items"]["hint"].AsInt = AY_ItemMgr.GetItemCount("hint");
        AY_GTA.Init(jsonData);
    }
    void OnGUI()
    {
        GUILayout.BeginVertical();
        if (GUILayout.Button("buy free", GUILayout.Height(Screen.height / 20), GUILayout.Width(Screen.width / 10)))
        {
            // The flag stays set across purchases until the close button clears it.
            AY_IAPMgr.isTestMode = true;
        }
        if (GUILayout.Button("close buy free", GUILayout.Height(Screen.height / 20), GUILayout.Width(Screen.width / 10)))
        {
            AY_IAPMgr.isTestMode = false;
        }
        if (GUILayout.Button("iap test", GUILayout.Height(Screen.height / 20), GUILayout.Width(Screen.width / 10)))
        {
            AY_ItemMgr.BuyItem("hint_1", (isSuccess) =>
            {
                Debug.Log("AY_ItemMgr.BuyItem " + isSuccess);
            });
        }
        GUILayout.EndVertical();
    }
}
