/*
 * Start initialises AY_RalbeVex and then AY_GTA with an empty JSON object; OnGUI shows three
 * buttons, each Screen.height / 15 tall, for a Twitter share, a support mail and an app rating.
 */
using UnityEngine;
using RalbeVex.Public;
using SimpleJSON;

public class TwitterTest : MonoBehaviour {

	void Start () {
        AY_RalbeVex.Init();
        var jsonData = JSONNode.Parse("{}");
        AY_GTA.Init(jsonData);
	}

    void OnGUI()
    {
        GUILayout.BeginVertical();
        if(GUILayout.Button("shate twitter", GUILayout.Height(Screen.height/15)))
        {
            AY_Share.ShareWithTwitter("this is message");
        }
        if(GUILayout.Button("send mail", GUILayout.Height(Screen.height/15)))
        {
            AY_RalbeVex.SendSupportMail();
        }
        if(GUILayout.Button("rate app", GUILayout.Height(Screen.height/15)))
        {
            AY_RalbeVex.RateApp();
        }
        GUILayout.EndVertical();
    }
}
