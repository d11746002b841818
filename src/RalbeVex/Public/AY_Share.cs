/*
 * Builds share links and forwards share requests to AY_Android. Overloads that take a mode and
 * level append a link built from the app id, version, target type, mode and level. GetShareLink
 * adds an rt query with URL-escaped parameters from AY_GTA.GetBase64Params, and GetBaseShareLink
 * builds the same page path without it. Overloads that take an image path pass the image and no
 * generated link.
 */
using UnityEngine;
using System;
using RalbeVex.Private;

namespace RalbeVex.Public
{
    public class AY_Share
    {        

        public static void ShareWithFacebook(Action<bool> callback = null, string mode = "app", int level = 0)
        {
            string shareLink = GetShareLink(mode, level);
            // The link goes as the shared content with a null image path.
            AY_Android.ShareWithFacebook(shareLink, null, callback);
        }

        public static void ShareWithFacebook(string imagePath, Action<bool> callback = null)
        {
            // Shares only the image, with an empty text.
            AY_Android.ShareWithFacebook(string.Empty, imagePath, callback);
        }

        public static void ShareWithTwitter(string message, Action<bool> callback = null, string mode = "app", int level = 0)
        {            
            // The message and the link are joined by a newline.
            AY_Android.ShareWithTwitter(message + "\n" + GetShareLink(mode, level), null, callback);
        }

        public static void ShareWithTwitter(string message, string imagePath, Action<bool> callback = null)
        {
            AY_Android.ShareWithTwitter(message, imagePath, callback);
        }

        public static void ShareWithEMail(string subject, string message, string imagePath)
        {
            AY_Android.ShareWithEMail(subject, message, imagePath);
        }

        public static void ShareWithEMail(string subject, string message, string link, string imagePath)
        {
            AY_Android.ShareWithEMail(subject, message, link,imagePath);
        }

        public static void ShareWithSMS(string message, string imagePath)
        {
            AY_Android.ShareWithSMS(message, imagePath);
        }

        public static string GetShareLink(string mode = "app", int level = 0)
        {
            // Example: aid "12", ver "3", target 1, mode "app" and level 0 give the page
            // a12_v3_t1_mapp_l0.html, followed by the rt query.
            string shareLinkFormat = "http://share.example/nfs/a{0}_v{1}_t{2}_m{3}_l{4}.html?rt={5}";
            // EscapeURL keeps characters such as +, / and = in the Base64 text from breaking the
            // query string.
            string shareLink = string.Format(shareLinkFormat, AY_Data.GetString("appcfg", "aid", string.Empty), AY_Data.GetString("appcfg", "ver", string.Empty), AY_Utils.GetTargetType(), mode, level, WWW.EscapeURL(AY_GTA.GetBase64Params()));
            return shareLink;
        }

        public static string GetBaseShareLink(string mode = "app", int level = 0)
        {
            string shareLinkFormat = "http://share.example/nfs/a{0}_v{1}_t{2}_m{3}_l{4}.html";
            // Same page as GetShareLink, without the rt query.
            string shareLink = string.Format(shareLinkFormat, AY_Data.GetString("appcfg", "aid", string.Empty), AY_Data.GetString("appcfg", "ver", string.Empty), AY_Utils.GetTargetType(), mode, level);
            return shareLink;
        }
        
    }
}
