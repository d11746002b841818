/*
 * Submits a redeem code to a server and applies the actions the reply grants. An empty code is
 * rejected locally; otherwise device and app identifiers are posted with the code. On success each
 * entry of redeem_data.actions is handled. DealRedeemAction handles get_item, remove_ad and super.
 * Actions it does not handle go to AY_BaseGameApp.DealRedeemActionInter, and actions named in
 * superActions go to both. Each path ends in an alert dialog whose close runs the callback with a
 * result code.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using RalbeVex.Private;

namespace RalbeVex.Public
{
	public class AY_Redeem
	{
		const string serverUrl = "https://service.example/r/";
        const int connectTimeout = 8;

        /// <summary>
        /// Action names that are passed to both handlers; it holds only "super".
        /// </summary>
        static List<string> superActions;
        static AY_Redeem()
        {
            superActions = new List<string>() { "super" };
        }

		/// <summary>
		/// Result codes: 0 success, 1 empty code, 2 unfinished request, 3 network error, 4 rejected
		/// by the server. The callback runs only after the alert is dismissed.
		/// </summary>
		public static void FetchRedeem(string redeemId, Action<int> callback = null)
		{		
			string alertTitle = "Error!";	
			string alertMessage = "Please check your network and try again later.";
			string okLabel = "OK";
			// Captured by the lambdas below; the response handler sets it before the final alert
			// reads it.
			int ret = 1;
			if (string.IsNullOrEmpty(redeemId))
			{
				alertMessage = "Invalid support code. Please check and re-enter it.";
				AY_Utils.OpenAlertDialog(alertTitle, alertMessage, okLabel, () =>{
					if (callback != null) {
						callback(ret);
					}
				});
				// An empty code sends no request and is not tracked.
				return;
			}
			
			WWWForm form = new WWWForm();
			SimpleJSON.JSONNode fetchParamInfo = SimpleJSON.JSONNode.Parse("{}");					
            fetchParamInfo["target"].AsInt = AY_Utils.GetTargetType();
            fetchParamInfo["device_model"] = SystemInfo.deviceModel;
            fetchParamInfo["device_type"].AsInt = AY_Utils.GetDeviceType();
            fetchParamInfo["did"] = AY_Utils.GetDeviceId().Replace("-", string.Empty);
            fetchParamInfo["aid"] = AY_Data.GetString("appcfg", "aid", string.Empty);
            fetchParamInfo["ver"] = AY_Data.GetString("appcfg", "ver", string.Empty);
            fetchParamInfo["redeem_id"] = redeemId;
            AY_Debug.Log("FetchRedeem: " + fetchParamInfo.ToString());
            form.AddField("fetchredeem", fetchParamInfo.ToString());
			AY_Helper.NetworkHelper(serverUrl, connectTimeout, form, (WWW www) => {
				if (www.isDone) {
					AY_Debug.Log("FetchRedeem: " + www.text);
                    if (string.IsNullOrEmpty(www.error))
                    {
                        SimpleJSON.JSONNode retInfo = SimpleJSON.JSONNode.Parse(www.text);
                        if (retInfo["result"] != null && retInfo["result"].AsInt == 1)
                        {
                            ret = 0;
                            alertTitle = "Succeed!";
                            alertMessage = "Issue solved!";
                            if (retInfo["redeem_data"] != null)
                            {
                                // A non-empty complete_msg from the server replaces the default
                                // success text.
                                if (retInfo["redeem_data"]["complete_msg"] != null && !string.IsNullOrEmpty(retInfo["redeem_data"]["complete_msg"].Value))
                                {
                                    alertMessage = retInfo["redeem_data"]["complete_msg"].Value;
                                }
                                if (retInfo["redeem_data"]["actions"] != null)
                                {
                                    // actions is a JSON string inside the reply and is parsed
                                    // again.
                                    SimpleJSON.JSONNode actions = SimpleJSON.JSONNode.Parse(retInfo["redeem_data"]["actions"].Value);
                                    if (actions != null)
                                    {
                                        foreach (var actionJson in actions.Childs)
                                        {
                                            // Example: "get_item" is handled locally only, "super"
                                            // goes to both handlers, and an unknown name makes
                                            // DealRedeemAction return false, so only
                                            // DealRedeemActionInter sees it.
                                            if (superActions.Contains(actionJson["action"].Value))
                                            {
                                                DealRedeemAction(actionJson);
                                                AY_BaseGameApp.DealRedeemActionInter(actionJson);
                                            }
                                            else if(!DealRedeemAction(actionJson))
                                            {
                                                AY_BaseGameApp.DealRedeemActionInter(actionJson);
                                            }
                                        }
                                    }
                                }
                            }                            
                        }
                        else {
                            ret = 4;
                            // A non-empty error_msg from the server replaces the default network
                            // message.
                            if (retInfo["error_msg"] != null && !string.IsNullOrEmpty(retInfo["error_msg"].Value))
                            {
                                alertMessage = retInfo["error_msg"].Value;
                            }
                        }
                    }
                    else
                    {
                        ret = 3;
                    }
				}
				else{
					ret = 2;
				}
				// The alert opens after every action has been applied, and the callback waits for
				// it to close.
				AY_Utils.OpenAlertDialog(alertTitle, alertMessage, okLabel, () =>{
					if (callback != null) {
						callback(ret);
					}
				});
				
				// Tracked when the reply is handled, without waiting for the alert.
				AY_GTA.TrackeventRedeem(redeemId, ret == 0 ? 1 : 0);
			});
		}
        
        /// <summary>
        /// Returns true for get_item, remove_ad and super, and false for any other action. get_item
        /// still returns true when item_name or value is missing, but then grants nothing.
        /// ReceiveItem refuses a value of 0 or less.
        /// </summary>
        private static bool DealRedeemAction(SimpleJSON.JSONNode actionJson)
        {
            bool isArdy = false;
            if (actionJson != null && actionJson["action"] != null && actionJson["action"] != null)
            {
                string action = actionJson["action"].Value;
                if (action == "get_item")
                {
					if (actionJson["item_name"] != null && actionJson["value"] != null)
                    {
                        AY_ItemMgr.ReceiveItem(actionJson["item_name"].Value,actionJson["value"].AsInt, null, AY_ItemMgr.GET_ITEM_SOURCE_REDEEM);
                    }
                    isArdy = true;
                }
                else if (action == "remove_ad")
                {
					// Writes the flag only when it is not already 1, then hides the banner in
					// either case.
					if(AY_Data.GetInt("sys", "is_removeads", 0) != 1)
                    {
						AY_Data.SetInt("sys", "is_removeads", 1, true);
					}
					AY_AdsUtils.HideADBanner(false);
                    
                    isArdy = true;
                }
                else if (action == "super")
                {
                    if (AY_Data.GetInt("sys", "is_removeads", 0) != 1)
                    {
                        AY_Data.SetInt("sys", "is_removeads", 1, true);
                    }
                    AY_AdsUtils.HideADBanner(false);
                    
                    isArdy = true;
                }
            }
            return isArdy;
        }
	}
}
