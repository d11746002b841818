/*
 * Sends create, fetch and pass requests for puzzles to one server endpoint. Each request is a
 * single form field whose name picks the operation and whose value is a JSON object. That object
 * holds device and app identifiers plus the puzzle data or id. Replies arrive through
 * AY_Helper.NetworkHelper's callback. Each handler parses the JSON reply, calls the caller's
 * callback once with a result or a failure value, and reports success or failure to AY_GTA. Create
 * and fetch pass a ten-second timeout and log an unfinished request as a timeout.
 */
using UnityEngine;
using System;
using RalbeVex.Private;

namespace RalbeVex.Public
{
	public class AY_Puzzle
	{
		/// <summary>
		/// Endpoint shared by all three requests.
		/// </summary>
		const string severUrl = "https://service.example/p/";
		
		/// <summary>
		/// The callback receives the new puzzle_id, or null on any failure.
		/// </summary>
		public static void CreatePuzzle(string puzzleJson, Action<string> callback)
		{
            SimpleJSON.JSONNode paramInfo = SimpleJSON.JSONNode.Parse("{}");
            paramInfo["puzzle"] =puzzleJson;
            paramInfo["target"].AsInt = AY_Utils.GetTargetType();
            paramInfo["device_model"] = SystemInfo.deviceModel;
            paramInfo["device_type"].AsInt = AY_Utils.GetDeviceType();
            // Device id with its dashes removed; the same identifier block is built for fetch and
            // pass.
            paramInfo["did"] = AY_Utils.GetDeviceId().Replace("-", string.Empty);
            // App id and version come from the appcfg group and are empty when unset.
            paramInfo["aid"] = AY_Data.GetString("appcfg", "aid", string.Empty);
            paramInfo["ver"] = AY_Data.GetString("appcfg", "ver", string.Empty);

			// Size of the "words" node, sent to analytics only. For example, 12 entries under
			// words gives "12", and no words node leaves it empty.
			string puzzleInfo = string.Empty;

			// The puzzle is parsed here only to count its words.
			SimpleJSON.JSONNode puzzleJsonNode = SimpleJSON.JSONNode.Parse(puzzleJson);
			if( puzzleJsonNode != null && puzzleJsonNode["words"] != null)
			{
				puzzleInfo = puzzleJsonNode["words"].Count.ToString();
			}
            
            int timeOut = 10;
			WWWForm form = new WWWForm();
            form.AddField("createpuzzle", paramInfo.ToString());
			
            AY_Helper.NetworkHelper(severUrl, timeOut, form, (www) =>
            {
                // 0 means success, 1 a finished request whose reply lacked puzzle_id or carried an
                // error, and 2 an unfinished request; only zero versus non-zero changes what
                // follows.
                int ret = 1;
                if (www.isDone)
                {
                    AY_Debug.Log("CreatePuzzle: " + www.text );
                    if (string.IsNullOrEmpty(www.error))
                    {
                        SimpleJSON.JSONNode retInfo = SimpleJSON.JSONNode.Parse(www.text);
                        if (retInfo != null && retInfo["puzzle_id"] != null)
                        {
                            ret = 0;
                            if (callback != null)
                            {
                                // The caller gets the id before the success is tracked.
                                callback(retInfo["puzzle_id"].Value);
                            }
                            AY_GTA.TrackeventPuzzleCreate(retInfo["puzzle_id"].Value, 1, puzzleInfo);
                        }
                        
                    }
                }
                else
                {
                    ret = 2;
                }

                if (ret != 0)
                {                    
                    if (www.isDone)
                    {
                        AY_Debug.Log("CreatePuzzle error: " + www.text + " E:  " + www.error);
                    }
                    else
                    {
                        AY_Debug.Log("CreatePuzzle error: TIMEOUT");
                    }
                    
                    if (callback != null)
                    {
                        callback(null);
                    }
                    // Failures are tracked with the id "0" and a flag of 0.
                    AY_GTA.TrackeventPuzzleCreate("0", 0, puzzleInfo);
                }
               
            });

            
		}
		
		/// <summary>
		/// The callback gets (0, puzzle JSON string) on success. Otherwise it gets 1 with null when
		/// a clean reply lacks result 1 or puzzle, or 2 with null on a network error or an
		/// unfinished request.
		/// </summary>
		public static void FetchPuzzle(string puzzleId, Action<int, string> callback)
		{
            SimpleJSON.JSONNode paramInfo = SimpleJSON.JSONNode.Parse("{}");
            paramInfo["puzzle_id"] = puzzleId;
            paramInfo["target"].AsInt = AY_Utils.GetTargetType();
            paramInfo["device_model"] = SystemInfo.deviceModel;
            paramInfo["device_type"].AsInt = AY_Utils.GetDeviceType();
            paramInfo["did"] = AY_Utils.GetDeviceId().Replace("-", string.Empty);
            paramInfo["aid"] = AY_Data.GetString("appcfg", "aid", string.Empty);
            paramInfo["ver"] = AY_Data.GetString("appcfg", "ver", string.Empty);

            int timeOut = 10;
			WWWForm form = new WWWForm();
            form.AddField("fetchpuzzle", paramInfo.ToString());
            
            AY_Helper.NetworkHelper(severUrl, timeOut, form, (www) =>
            {
                int ret = 1;
                string puzzleInfo = string.Empty;
                if (www.isDone)
                {
                    if (string.IsNullOrEmpty(www.error))
                    {
                        SimpleJSON.JSONNode retInfo = SimpleJSON.JSONNode.Parse(www.text);
                        // Success needs result equal to 1 and a puzzle field.
                        if (retInfo != null && retInfo["result"] != null && retInfo["result"].AsInt == 1
                            && retInfo["puzzle"] != null)
                        {
                            ret = 0;
                            if (callback != null)
                            {
                                callback(ret, retInfo["puzzle"].Value);
                            }

                            // The puzzle field is itself a JSON string, parsed again only to count
                            // its words for analytics.
                            SimpleJSON.JSONNode puzzleJson = SimpleJSON.JSONNode.Parse(retInfo["puzzle"].Value);
                            if( puzzleJson != null && puzzleJson["words"] != null)
                            {
                                puzzleInfo = puzzleJson["words"].Count.ToString();
                            }
                            AY_GTA.TrackeventPuzzleFetch(puzzleId, 1, puzzleInfo);
                        }
                    }
                    else
                    {
                        ret = 2;
                    }
                }
                else
                {
                    ret = 2;
                }
                if (ret != 0)
                {
                    if (www.isDone)
                    {
                        AY_Debug.Log("FetchPuzzle error: " + www.text + " E:  " + www.error);
                    }
                    else
                    {
                        AY_Debug.Log("FetchPuzzle error: TIMEOUT");
                    }
                    
                    if (callback != null)
                    {                        
                        callback(ret, null);
                    }
                    // On failure puzzleInfo is empty, so only the id and a flag of 0 are tracked.
                    AY_GTA.TrackeventPuzzleFetch(puzzleId, 0, puzzleInfo);
                }

            });
		}
		
		public static void PassPuzzle(string puzzleId, Action<bool> callback)
		{		
            SimpleJSON.JSONNode paramInfo = SimpleJSON.JSONNode.Parse("{}");
            paramInfo["puzzle_id"] = puzzleId;
            paramInfo["target"].AsInt = AY_Utils.GetTargetType();
            paramInfo["device_model"] = SystemInfo.deviceModel;
            paramInfo["device_type"].AsInt = AY_Utils.GetDeviceType();
            paramInfo["did"] = AY_Utils.GetDeviceId().Replace("-", string.Empty);
            paramInfo["aid"] = AY_Data.GetString("appcfg", "aid", string.Empty);
            paramInfo["ver"] = AY_Data.GetString("appcfg", "ver", string.Empty);

			WWWForm form = new WWWForm();
            form.AddField("passpuzzle", paramInfo.ToString());
            // Uses the NetworkHelper overload without a timeout. Success needs an empty error and
            // result equal to 1, and every other case calls back false.
            AY_Helper.NetworkHelper(severUrl, form, (www) =>
            {
                bool isSuccess = false;
                if (string.IsNullOrEmpty(www.error))
                {
                    SimpleJSON.JSONNode retInfo = SimpleJSON.JSONNode.Parse(www.text);
                    if (retInfo != null && retInfo["result"] != null && retInfo["result"].AsInt == 1)
                    {
                        isSuccess= true;
                        if (callback != null)
                        {
                            callback(true);
                        }
                        AY_GTA.TrackeventPuzzleEnd(puzzleId, 1);
                    }
                }
                if (!isSuccess)
                {
                    // Logs the reply text and error for every failure.
                    AY_Debug.Log("PassPuzzle error: " + www.text + " E:" + www.error);
                    if (callback != null)
                    {
                        callback(false);
                    }
                    AY_GTA.TrackeventPuzzleEnd(puzzleId, 0);
                }
            });
		}        
	}
}
