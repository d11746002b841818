/*
 * A manual test screen for the AY_Facebook wrapper. Start initialises AY_RalbeVex and then AY_GTA.
 * OnGUI draws a full-screen column of buttons, and each button calls one share, login, invite,
 * request or send method with fixed text. The buttons that target specific people first copy the
 * keys of AY_Facebook.fbFriends and/or fbInvitableFriends into a new list, so those buttons reach
 * someone only once those collections hold entries. Results come back through callbacks that only
 * log a success flag.
 */
using UnityEngine;
using System.Collections.Generic;
using RalbeVex.Public;

public class AY_Facebook_Test : MonoBehaviour
{

	void Start ()
    {
        AY_RalbeVex.Init();
        // AY_GTA.Init gets null here, so no starting item data is passed, unlike the scenes that
        // first build a JSON object of item counts.
        AY_GTA.Init(null);
    }


    void OnGUI()
    {
        // Each of the 13 buttons is Screen.height / 20 tall using integer division, e.g. 54 px on
        // a 1080 px screen, so together they fill about 65% of the column.
        GUILayout.BeginVertical(GUILayout.Height(Screen.height), GUILayout.Width(Screen.width));
        if (GUILayout.Button("Share", GUILayout.Height(Screen.height / 20)))
        {
            Debug.Log("share");
            AY_Facebook.ShareLink("https://apps.facebook.com/samplegame", "https://cdn.example/samplegame/products/golds.png", "share title", "share description");
        }
        if (GUILayout.Button("Share google play", GUILayout.Height(Screen.height / 20)))
        {
            Debug.Log("share");
            AY_Facebook.ShareLink("https://play.google.com/store/apps/details?id=com.samplestudio.samplegame", "https://cdn.example/samplegame/products/golds.png", "share google play title", "share google play description");
        }
        if (GUILayout.Button("Share pha des", GUILayout.Height(Screen.height / 20)))
        {
            Debug.Log("share");
            AY_Facebook.ShareLink("https://play.google.com/store/apps/details?id=com.samplestudio.samplegame", "https://cdn.example/samplegame/products/golds.png", "share google play title", "Search Hidden Words, Challenge your Brain, To Be the real Word Puzzle Expert!");
        }
        if (GUILayout.Button("Share pha des none pic", GUILayout.Height(Screen.height / 20)))
        {
            Debug.Log("share");
            // Passing null as the image argument tests sharing without a picture.
            AY_Facebook.ShareLink("https://play.google.com/store/apps/details?id=com.samplestudio.samplegame", null, "share google play title", "Search Hidden Words, Challenge your Brain, To Be the real Word Puzzle Expert!");
        }
        if (GUILayout.Button("Share pha des none pic ccom", GUILayout.Height(Screen.height / 20)))
        {
            Debug.Log("share");
            // Same call as the button above except for the app id inside the link.
            AY_Facebook.ShareLink("https://play.google.com/store/apps/details?id=ccom.samplestudio.samplegame", null, "share google play title", "Search Hidden Words, Challenge your Brain, To Be the real Word Puzzle Expert!");
        }
        if (GUILayout.Button("Login", GUILayout.Height(Screen.height / 20)))
        {
            Debug.Log("Login");
            AY_Facebook.Connect();
        }
        if(GUILayout.Button("Invite all friend", GUILayout.Height(Screen.height / 20)))
        {
            Debug.Log("Invite all friend");
            // No recipient list is given here, unlike the Invite One button below, which uses the
            // overload that takes a list of keys.
            AY_Facebook.InviteFriends("InviteFriendOne title", "InviteFriendsAll message", (isSuccess) => {
                Debug.Log("InviteAllFriends " + isSuccess);
            });
        }
        if (GUILayout.Button("Invite One", GUILayout.Height(Screen.height / 20)))
        {
            Debug.Log("Invite One");
            var tempInviteCache = new List<string>();
            // Each entry is a key/value pair and only the key is collected; an empty collection
            // yields an empty list, which is still passed on.
            foreach (var inviteData in AY_Facebook.fbInvitableFriends)
            {
                tempInviteCache.Add(inviteData.Key);
            }
            AY_Facebook.InviteFriends("InviteFriendOne title", "InviteFriendOne message", tempInviteCache, (isSuccess) => {
                Debug.Log("InviteFriends " + isSuccess);
            } );
        }
        if (GUILayout.Button("AskFor all", GUILayout.Height(Screen.height / 20)))
        {
            Debug.Log("AskFor");
            // The null third argument sits where the AskFor one button passes its recipient list.
            AY_Facebook.AskForObject("AskForObject title", "AskForObject message", null, (isSuccess) =>
            {
                Debug.Log("AskForObject " + isSuccess);
            });
        }
        if (GUILayout.Button("AskFor one", GUILayout.Height(Screen.height / 20)))
        {
            Debug.Log("AskFor");
            var tempAskCache = new List<string>();
            foreach (var friend in AY_Facebook.fbFriends)
            {
                tempAskCache.Add(friend.Key);
            }
            AY_Facebook.AskForObject("AskForObject title", "AskForObject message", tempAskCache, null, (isSuccess) =>
            {
                Debug.Log("AskForObject " + isSuccess);
            });
        }
        if (GUILayout.Button("Send all", GUILayout.Height(Screen.height / 20)))
        {
            Debug.Log("Send all");
            AY_Facebook.SendObject("SendObject title", "SendObject message", null, (isSuccess) =>
            {
                Debug.Log("SendObject " + isSuccess);
            });
        }
        if (GUILayout.Button("Send one", GUILayout.Height(Screen.height / 20)))
        {
            Debug.Log("Send one");
            // The list joins keys from both collections in order, friends first; a key present in
            // both would appear twice.
            var tempCache = new List<string>();
            foreach (var friend in AY_Facebook.fbFriends)
            {
                tempCache.Add(friend.Key);
            }
            foreach (var inviteData in AY_Facebook.fbInvitableFriends)
            {
                tempCache.Add(inviteData.Key);
            }
            AY_Facebook.SendObject("SendObject title", "SendObject message", tempCache, null, (isSuccess) =>
            {
                Debug.Log("SendObject " + isSuccess);
            });
        }
        if (GUILayout.Button("GetAppRequest", GUILayout.Height(Screen.height / 20)))
        {
            Debug.Log("GetAppRequest");
            AY_Facebook.GetAppRequests();
        }
        GUILayout.EndVertical();
        
        // The Android back button reports as Escape, so this also quits the app from the device's
        // back key.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
}
