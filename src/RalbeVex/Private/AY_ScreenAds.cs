/*
 * Shows an interstitial ad whose image is named by the ad JSON's "img" field. The sprite comes
 * from bundled Resources, then a disk cache, then a download. A cached sprite is shown at once;
 * otherwise a coroutine fetches the image with a short timeout, shows it if it arrived in time,
 * and caches it once the download finishes without error. Showing, hiding and the showed state are
 * handed to AY_ScreenAdsView.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using SimpleJSON;
using RalbeVex.Public;
using RalbeVex.Private;

namespace RalbeVex.Private
{
    public class AY_ScreenAds
    {
        public AY_ScreenAds()
        {
            
        }

        public static void ShowInterstitial(JSONNode adData)
        {
            string imageName = adData["img"].Value;
            Sprite imageSprite = GetCacheImage(imageName);

            if (imageSprite != null)
            {
                AY_ScreenAdsView.Show(adData, imageSprite);
            }
            else
            {
                // Static methods cannot run coroutines themselves, so this one is started on the
                // AY_Helper instance. The lambda keeps adData until the image arrives.
                AY_Helper.GetInstance().StartCoroutine(DownAdsImage(imageName, (downloadImageSprite) =>
                    {
                        if (downloadImageSprite != null)
                        {
                            AY_ScreenAdsView.Show(adData, downloadImageSprite);
                        }
                        else
                        {
                            AY_Debug.Log("AY_ScreenAds: Download image timeout");
                        }
                    }));
            }
        }

        public static bool IsInterstitialShowed()
        {
            return AY_ScreenAdsView.IsAdShowed();
        }

        public static void HideInterstitial()
        {
            AY_ScreenAdsView.Hide();
        }

        /// <summary>
        /// Waits at most 0.5 s of unscaled time, checking once per frame, so a timeScale of zero
        /// does not stretch the wait. On timeout or error the callback gets null, but the coroutine
        /// keeps waiting for the request, so a late image is still cached for the next call.
        /// </summary>
        private static IEnumerator DownAdsImage(string imageName, Action<Sprite> callback)
        {
            string urlFormat = "http://images.example/img/{0}";

            string url = string.Format(urlFormat, imageName);

            WWW www = new WWW(url);

            float timeout = 0.5f;
            float startTime = Time.unscaledTime;

            while (Time.unscaledTime - startTime < timeout)
            {
                if (www.isDone)
                {
                    break;
                }

                yield return 0;
            }

            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                callback?.Invoke(AY_AdsUtils.CreateSprite(www.bytes));
            }
            else
            {
                callback?.Invoke(null);

                yield return www;
            }

            // Save cache
            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                string filePath = GetCacheImagePath(imageName);

                // Writes only when the path stays inside the cache directory and no file is there
                // yet, so an existing cached image is never overwritten.
                if (filePath != null && !File.Exists(filePath))
                {
                    AY_File.WriteToFileByFullPath(filePath, www.bytes);
                }
            }
            www.Dispose();
        }

        /// <summary>
        /// Tries a TextAsset under Resources/AdsImages first. When none exists, Resources.Load
        /// returns null and reading its bytes throws, which the empty catch turns into a
        /// fall-through to the disk cache. Returns null when neither source has the image.
        /// </summary>
        private static Sprite GetCacheImage(string imageName)
        {
            Sprite imageSprite = null;

            try
            {
                TextAsset imageData = Resources.Load<TextAsset>(string.Format("AdsImages/{0}", imageName));
                var tex = new Texture2D(1, 1, TextureFormat.ARGB32, false);
                tex.LoadImage(imageData.bytes);
                Rect rect = new Rect(0f, 0f, tex.width, tex.height);
                imageSprite = Sprite.Create(tex, rect, new Vector2(0.5f, 0.5f));
            }
            catch
            {

            }

            if (imageSprite == null)
            {
                string filePath = GetCacheImagePath(imageName);

                if (filePath != null && File.Exists(filePath))
                {
                    var tex = new Texture2D(1, 1, TextureFormat.ARGB32, false);
                    tex.LoadImage(File.ReadAllBytes(filePath));
                    Rect rect = new Rect(0f, 0f, tex.width, tex.height);
                    imageSprite = Sprite.Create(tex, rect, new Vector2(0.5f, 0.5f));
                }
            }

            return imageSprite;
        }

        /// <summary>
        /// Returns null when the resolved path leaves the cache directory, as with an image name
        /// like "../a.png", or when Path.GetFullPath rejects the path. Callers treat null as no
        /// cache.
        /// </summary>
        private static string GetCacheImagePath(string imageName)
        {
            string cacheDir = AY_File.GetInternalStoragePath() + "/AdsImages/";
            string filePath = cacheDir + imageName;

            try
            {
                string fullCacheDir = Path.GetFullPath(cacheDir);
                string fullFilePath = Path.GetFullPath(filePath);

                if (!fullFilePath.StartsWith(fullCacheDir, StringComparison.Ordinal))
                {
                    return null;
                }
            }
            catch
            {
                return null;
            }

            return filePath;
        }
    }
}
