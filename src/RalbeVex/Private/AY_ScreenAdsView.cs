/*
 * Displays one interstitial at a time on the upper canvas: a dimming mask, a tappable ad image and
 * a close button sized relative to the image. A single instance is loaded from a prefab on the
 * first Show and reused after that. Each Show resets it, lays it out in Init, records the
 * impression and animates it in while pausing the game. Hide, a tap on the close button or a later
 * app resume runs the close animation, which deactivates the view, resumes the game and clears the
 * showed flag.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using RalbeVex.Public;

namespace RalbeVex.Private
{
    public class AY_ScreenAdsView : MonoBehaviour
    {
        /// <summary>
        /// Shared instance created lazily by Show. It stays in the scene and is only deactivated
        /// between ads.
        /// </summary>
        private static AY_ScreenAdsView screenAdsView;

        [SerializeField] private Button adImageButton = null;
        [SerializeField] private Button adImageCloseButton = null;

        private JSONNode adDataJson;
        private float timeScaleBeforeAdShow;
        /// <summary>
        /// True from Show until the close animation finishes, so IsAdShowed still reports true
        /// while the ad is animating out.
        /// </summary>
        private bool isAdShowed;
        /// <summary>
        /// Set while the close animation runs, so repeated close requests do not start it a second
        /// time.
        /// </summary>
        private bool adHiding;
        private float adBannerHeight;

        /// <summary>
        /// Counts every OnApplicationPause call, so that a resume arriving as the very first call
        /// can be ignored.
        /// </summary>
        private int onSystemCallTime = 0;

        public static void Show(JSONNode adData, Sprite imageSprite)
        {
            if (screenAdsView == null)
            {
                var screenAdsPrefab = Resources.Load<GameObject>("AYPrefabs/AY_ScreenAdsView");
                screenAdsView = Instantiate(screenAdsPrefab).GetComponent<AY_ScreenAdsView>();
                screenAdsView.transform.SetParent(AY_Utils.GetUpperCanvasRoot().transform, false);
            }

            // Deactivated before Init so it shows up only after layout is done. That also stops a
            // close animation still running, so its hiding flag is cleared here.
            screenAdsView.gameObject.SetActive(false);
            screenAdsView.adHiding = false;
            // The last sibling renders above the canvas's other children, so the ad covers the
            // existing UI.
            screenAdsView.transform.SetAsLastSibling();

            screenAdsView.Init(adData, imageSprite);

            screenAdsView.isAdShowed = true;
        }

        public static void Hide()
        {
            if (screenAdsView != null)
            {
                screenAdsView.OnAdCloseClick();
            }
        }

        public static bool IsAdShowed()
        {
            if (screenAdsView != null)
            {
                return screenAdsView.isAdShowed;
            }

            return false;
        }

        /// <summary>
        /// Sizes the image to 90% of the canvas along whichever side limits it, keeping the aspect
        /// ratio. When a banner is showing, its height is taken off the usable height.
        /// </summary>
        public void Init(JSONNode adData, Sprite imageSprite)
        {
            this.adDataJson = adData;

            float imageWidth = imageSprite.rect.width;
            float imageHeight = imageSprite.rect.height;

            float canvasWidth = AY_Utils.GetUpperCanvasRoot().GetComponent<RectTransform>().rect.width;
            float canvasHeight = AY_Utils.GetUpperCanvasRoot().GetComponent<RectTransform>().rect.height;

            this.adBannerHeight = 0;
            if (AY_AdsUtils.IsADBannerShow())
            {
                this.adBannerHeight = AY_AdsUtils.GetADBannerHeight();
                canvasHeight -= this.adBannerHeight;
            }

            float displayWidth = canvasWidth / 10 * 9;
            float displayHeight = displayWidth * imageHeight / imageWidth;

            // Images flatter than the canvas fit by width, others by height. Canvas 1080x1920,
            // image 600x500: 0.83 < 1.78, so 972x810. Image 500x1000: 2 >= 1.78, so height 1728
            // and width 864.
            if (imageHeight / imageWidth < canvasHeight / canvasWidth)
            {
                displayWidth = canvasWidth / 10 * 9;
                displayHeight = displayWidth * imageHeight / imageWidth;
            }
            else
            {
                displayHeight = canvasHeight / 10 * 9;
                displayWidth = displayHeight / imageHeight * imageWidth;
            }

            // Prepare ad image
            this.adImageButton.image.sprite = imageSprite;

            this.adImageButton.GetComponent<RectTransform>().sizeDelta = new Vector2(displayWidth, displayHeight);
            // Init runs on every Show of the reused instance; removing before adding keeps a
            // single copy of this listener on the button.
            this.adImageButton.onClick.RemoveListener(this.OnAdClick);
            this.adImageButton.onClick.AddListener(this.OnAdClick);

            // Close button layout
            int originalButtonW = 72;
            int originalButtonH = 72;
            int originalButtonX = -40;
            int originalButtonY = -40;

            // The close button's size and offset are given as 72 and -40 image pixels, scaled by
            // displayWidth/imageWidth and then doubled. An image 600 wide shown at 972 gives size
            // 233.28 and offset -129.6 on both axes.
            float buttonW = (displayWidth * originalButtonW / imageWidth) * 2;
            float buttonH = (displayWidth * originalButtonH / imageWidth) * 2;
            float closeIconX = (displayWidth * originalButtonX / imageWidth) * 2;
            float closeIconY = (displayWidth * originalButtonY / imageWidth) * 2;

            this.adImageCloseButton.GetComponent<RectTransform>().sizeDelta = new Vector2(buttonW, buttonH);
            this.adImageCloseButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(closeIconX, closeIconY);

            // Prepare close button image
            TextAsset imageData = Resources.Load<TextAsset>(string.Format("AYImages/{0}", "btn_close"));
            // The close icon is decoded again from a bundled TextAsset on every Init.
            this.adImageCloseButton.image.sprite = AY_AdsUtils.CreateSprite(imageData.bytes);

            this.adImageCloseButton.onClick.RemoveListener(this.OnAdCloseClick);
            this.adImageCloseButton.onClick.AddListener(this.OnAdCloseClick);

            this.HandleInterstitialLoaded();

            // Activated before StartCoroutine because Unity cannot start a coroutine on an
            // inactive GameObject.
            this.gameObject.SetActive(true);

            this.StartCoroutine(this.ShowAdAnimation());
        }

        /// <summary>
        /// Pauses the game, then over 0.3 s grows the image from zero scale at the canvas's
        /// top-left corner to full size at the center, offset on y by half the banner height
        /// removed in Init. Meanwhile the mask fades from transparent to half opacity.
        /// </summary>
        private IEnumerator ShowAdAnimation()
        {
            AY_AdsUtils.PauseGame();

            Vector3 orignalScale = new Vector3(0, 0, 1);
            Vector3 destScale = new Vector3(1f, 1f, 1f);

            float canvasWidth = AY_Utils.GetUpperCanvasRoot().GetComponent<RectTransform>().rect.width;
            float canvasHeight = AY_Utils.GetUpperCanvasRoot().GetComponent<RectTransform>().rect.height;

            Vector3 orignalPosition = new Vector3(-canvasWidth / 2, canvasHeight / 2, this.adImageButton.transform.position.z);
            Vector3 destPosition = new Vector3(0, this.adBannerHeight / 2, this.adImageButton.transform.position.z);

            Image maskImage = this.GetComponent<Image>();

            Color originalColor = new Color(maskImage.color.r, maskImage.color.g, maskImage.color.b, 0f);
            Color destColor = new Color(maskImage.color.r, maskImage.color.g, maskImage.color.b, 0.5f);

            yield return this.StartCoroutine(this.ScreenAdAnimation(orignalScale, destScale, orignalPosition, destPosition, originalColor, destColor, 0.3f));
        }

        /// <summary>
        /// Shrinks the image toward the bottom-right corner from wherever it is now and fades the
        /// mask out. Only after the animation ends is the view deactivated, the game resumed and
        /// both flags cleared.
        /// </summary>
        private IEnumerator CloseAdAnimation()
        {
            this.adHiding = true;

            Vector3 orignalScale = this.adImageButton.transform.localScale;
            Vector3 destScale = new Vector3(0, 0, 1);

            float canvasWidth = AY_Utils.GetUpperCanvasRoot().GetComponent<RectTransform>().rect.width;
            float canvasHeight = AY_Utils.GetUpperCanvasRoot().GetComponent<RectTransform>().rect.height;

            Vector3 orignalPosition = this.adImageButton.transform.localPosition;
            Vector3 destPosition = new Vector3(canvasWidth / 2, -canvasHeight / 2, this.adImageButton.transform.position.z);

            Image maskImage = this.GetComponent<Image>();

            Color originalColor = maskImage.color;
            Color destColor = new Color(maskImage.color.r, maskImage.color.g, maskImage.color.b, 0f);

            yield return this.StartCoroutine(this.ScreenAdAnimation(orignalScale, destScale, orignalPosition, destPosition, originalColor, destColor, 0.3f));

            screenAdsView.gameObject.SetActive(false);

            AY_AdsUtils.ResumeGame();

            this.adHiding = false;
            this.isAdShowed = false;
        }

        /// <summary>
        /// Steps by unscaled delta time, which ignores Time.timeScale, so the animation runs while
        /// the game is paused. The last fraction inside the loop stays below 1, so the end state is
        /// assigned after the loop.
        /// </summary>
        private IEnumerator ScreenAdAnimation(Vector3 orignalScale, Vector3 destScale, Vector3 orignalPosition, Vector3 destPosition, Color originalColor, Color destColor, float duration)
        {
            float progress = 0;

            Image maskImage = this.GetComponent<Image>();

            while (progress < duration)
            {
                maskImage.color = Color.Lerp(originalColor, destColor, progress / duration);
                this.adImageButton.transform.localScale = Vector3.Lerp(orignalScale, destScale, progress / duration);
                this.adImageButton.transform.localPosition = Vector3.Lerp(orignalPosition, destPosition, progress / duration);
                progress += Time.unscaledDeltaTime;
                yield return null;
            }

            maskImage.color = destColor;
            this.adImageButton.transform.localScale = destScale;
            this.adImageButton.transform.localPosition = destPosition;
        }

        private void OnAdClick()
        {
            AY_AdsUtils.OpenAdUrl(this.adDataJson);
            AY_AdsUtils.RecordScreenAdClicked(this.adDataJson);
        }

        /// <summary>
        /// Also reached from Hide and OnApplicationPause. It starts the close animation on this
        /// component, which needs the GameObject to be active.
        /// </summary>
        private void OnAdCloseClick()
        {
            if (this.adHiding)
            {
                return;
            }

            this.StartCoroutine(this.CloseAdAnimation());
        }

        private void HandleInterstitialLoaded()
        {
            AY_AdsUtils.RecordScreenAdShowed(this.adDataJson);
        }

        /// <summary>
        /// A resume is ignored only when it is the very first call; every later resume closes the
        /// ad, and pauses never do. Trace: false (call 1) is ignored, true (call 2) has no effect,
        /// false (call 3) closes.
        /// </summary>
        private void OnApplicationPause(bool pauseStatus)
        {
            this.onSystemCallTime++;

            if (this.onSystemCallTime == 1 && pauseStatus == false)
            {
                return;
            }

            if (!pauseStatus)
            {
                this.OnAdCloseClick();
            }
        }
    }
}
