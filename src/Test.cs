/*
 * A scratch MonoBehaviour implementing IAY_ViewAttachment. Its GUI edits a level value, and two
 * buttons post a WWWForm to a remote endpoint through AY_Helper.NetworkHelper and log the response
 * text. The private TestApiD and TestSort methods are not reached from the buttons; TestSort
 * orders a fixed set of FBFriend objects by their level property.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;
using RalbeVex.Public;
using SYVORIX;
using SimpleJSON;
using RalbeVex_Android;
using RalbeVex_iOS;



public class Test : MonoBehaviour, SYVORIX.UIFrame.IAY_ViewAttachment
{
    public static Action<string> callback;
    private string levelValue = "1";
	void Start () {
        Debug.Log(AY_Utils.GetStoreTarget());
	}

    void OnEnterEnd()
    {
    }

    void OnGUI()
    {
        GUILayout.BeginVertical();
        // levelValue is sent exactly as typed, so it may be empty or non-numeric.
        levelValue = GUILayout.TextField(levelValue);
        if (GUILayout.Button("testtesttesttesttest"))
        {
            SetLargeFBData();
        }
        if(GUILayout.Button("GetFBData"))
        {
            GetFBData();
        }
        GUILayout.EndVertical();
    }

    /// <summary>
    /// Sends two name/value/type triples, level and level1, both carrying levelValue with type
    /// large, under action set; aid is read from AY_Data's appcfg store.
    /// </summary>
    private void SetLargeFBData()
    {
        WWWForm form = new WWWForm();
        form.AddField("fbu", "FACEBOOK_USER_ID");
        form.AddField("aid", AY_Data.GetString("appcfg", "aid"));
        form.AddField("n", "level");
        form.AddField("v", levelValue);
        form.AddField("t", "large");
        form.AddField("n1", "level1");
        form.AddField("v1", levelValue);
        form.AddField("t1", "large");
        form.AddField("a", "set");
        RalbeVex.Private.AY_Helper.NetworkHelper("https://api.example/fb2/", form, (www) =>
        {
            Debug.Log(www.text);
        });
    }
    private void GetFBData()
    {
        WWWForm form = new WWWForm();
        form.AddField("fbu", "FACEBOOK_USER_ID");
        form.AddField("aid", AY_Data.GetString("appcfg", "aid"));
        // Uses * for n where TestApiD uses level; both send d as 1 with action get.
        form.AddField("n", "*");
        form.AddField("d", 1);
        form.AddField("a", "get");
        RalbeVex.Private.AY_Helper.NetworkHelper("https://api.example/fb2/", form, (www) =>
        {
            Debug.Log(www.text);
        });
    }
    private void TestApiD()
    {
        WWWForm form = new WWWForm();
        form.AddField("fbu", "FACEBOOK_USER_ID");
        form.AddField("aid", AY_Data.GetString("appcfg", "aid"));
        form.AddField("n", "level");
        form.AddField("d", 1);
        form.AddField("a", "get");
        RalbeVex.Private.AY_Helper.NetworkHelper("https://api.example/fb2/", form, (www) =>
        {
            Debug.Log(www.text);
        });
    }
    private void TestSort()
    {
        var _json = JSONNode.Parse("{}");

        var fbFriend1 = new FBFriend();
        fbFriend1.name = "fbFriend1";
        // The level is read from a path that the empty object just parsed does not contain.
        fbFriend1.property.Add("level", _json["response"]["level"].Value);
        var fbFriend2 = new FBFriend();
        fbFriend2.name = "fbFriend2";
        fbFriend2.property.Add("level", "3");
        var fbFriend3 = new FBFriend();
        fbFriend3.name = "fbFriend3";
        fbFriend3.property.Add("level", "5");
        var fbFriend4 = new FBFriend();
        fbFriend4.name = "fbFriend4";
        fbFriend4.property.Add("level", "4");
        var fbFriend5 = new FBFriend();
        fbFriend5.name = "fbFriend5";
        fbFriend5.property.Add("level", "5");
        var fbFriend6 = new FBFriend();
        fbFriend6.name = "fbFriend6";
        fbFriend6.property.Add("level", "3");

        var arrangedList = new List<FBFriend>()
        {
            fbFriend1,
            fbFriend2,
            fbFriend3,
            fbFriend4,
            fbFriend5,
            fbFriend6,
        };
        // Levels are compared as integers, and anything that fails to parse counts as 0; the list
        // is sorted high to low, and among equal levels fbFriend2 goes first. With this data the
        // order is fbFriend3 and fbFriend5 (5), fbFriend4 (4), fbFriend2 then fbFriend6 (3), and
        // fbFriend1 last if its level string does not parse. List.Sort is unstable, so fbFriend3
        // and fbFriend5 may swap.
        arrangedList.Sort((x,y)=>{
            int xLevel;
            if(!int.TryParse(x.property["level"],out xLevel))
            {
                xLevel = 0;
            }
            int yLevel;
            if(!int.TryParse(y.property["level"],out yLevel))
            {
                yLevel = 0;
            }
            if(xLevel==yLevel)
            {
                if(x.name == "fbFriend2"||y.name == "fbFriend2")
                {
                    return x.name == "fbFriend2" ? -1 : 1;
                }
            }
            return yLevel.CompareTo(xLevel);
        });
        foreach(var item in arrangedList)
        {
            Debug.Log(item.name+":"+item.property["level"]+",");
        }
    }
	
}
