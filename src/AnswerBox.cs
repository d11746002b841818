/*
 * Drives one letter cell of an answer grid through closed, hinted, open, empty and inactive
 * displays by toggling three background images and the character text and playing fade tweens.
 * Init must run first: it applies the box size and the style's sprites, font and colours, then
 * ends in the closed state. The cell is also its own layout element, reporting the box size as
 * both its minimum and preferred size, so a layout group keeps every cell at that fixed size.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AnswerBox : MonoBehaviour, ILayoutElement, ILayoutIgnorer
{

    public Image BottomImage;
    public Image HintedImage;
    public Image AnsweredImage;
    public Text Character;
    public TweenAlpha HintTween;
    public TweenAlpha AnswerTween;
    public TweenAlpha AnimAlphaText;

    public int WordIndex = -1;
    public int CharIndexOfAll = -1;
    public int CharIndex = -1;

    /// <summary>
    /// Read by the layout properties below and overwritten by Init with the box size.
    /// </summary>
    private Vector2 size = new Vector2(20, 20);

    //0:close, 1:hint, 2:open, 3:empty, 4:inactive
    public int state = 0;

    /// <summary>
    /// Colours are read from style on each state change, so ToHinted, ToOpen and SetInactiveDisplay
    /// need Init to have run first.
    /// </summary>
    CoreController.AnswerCharStyle style;
    CoreController.TweenParam tweenParam;

    private void SetBottomImageFalse()
    {
        BottomImage.gameObject.SetActive(false);
    }

    private void SetBottomHintedImageFalse()
    {
        BottomImage.gameObject.SetActive(false);
        HintedImage.gameObject.SetActive(false);
    }

    public void Init(string character, int mapSize, CoreController.AnswerCharStyle style, Vector2 boxSize)
    {
        // Cancels any SetHintedImageEnabled still pending from an earlier ToOpen and turns the
        // hinted image back on, so a reused box does not lose its hinted image.
        StopAllCoroutines();
        HintedImage.enabled = true;
        this.style = style;
        this.size = boxSize;
        (this.transform as RectTransform).sizeDelta = boxSize;
        tweenParam = GetComponentInParent<CoreController>().tweenParam;
        BottomImage.sprite = style.background;
        BottomImage.GetComponent<RectTransform>().sizeDelta = boxSize;
        HintedImage.sprite = style.hintedBackground;
        HintedImage.GetComponent<RectTransform>().sizeDelta = boxSize;
        AnsweredImage.sprite = style.revealedBackground;
        AnsweredImage.GetComponent<RectTransform>().sizeDelta = boxSize;
        Character.fontSize = style.fontSize;
        Character.text = character;
        Character.color = style.textColor;
        ToClose();
    }

    /// <summary>
    /// Unlike ToClose, this also re-activates the bottom image that SetEmptyDisplay and
    /// SetInactiveDisplay hide; ToClose leaves that image as it was.
    /// </summary>
    public void ToCloseInReset()
    {
        state = 0;
        BottomImage.gameObject.SetActive(true);
        HintedImage.gameObject.SetActive(false);
        AnsweredImage.gameObject.SetActive(false);
        Character.enabled = false;
    }

    public void ToClose()
    {
        state = 0;
        HintedImage.gameObject.SetActive(false);
        AnsweredImage.gameObject.SetActive(false);
        Character.enabled = false;
    }

    public void ToHinted()
    {
        state = 1;
        HintedImage.gameObject.SetActive(true);
        Character.enabled = true;
        Character.color = style.hintedTextColor;
        // ResetToBeginning restarts the text fade, so a repeated hint replays from alpha 0 to 1
        // instead of resuming.
        HintTween.PlayForward();
        AnimAlphaText.from = 0;
        AnimAlphaText.to = 1;
        AnimAlphaText.ResetToBeginning();
        AnimAlphaText.PlayForward();
    }
    /// <summary>
    /// Started by ToOpen; hiding the hinted image only after the delay keeps it under the answered
    /// image for the first 0.6 seconds of the reveal.
    /// </summary>
    IEnumerator SetHintedImageEnabled(bool enabled, float delay)
    {
        yield return new WaitForSeconds(delay);
        HintedImage.enabled = enabled;
    }
    public void ToOpen(bool useAnim = true)
    {
        AnsweredImage.gameObject.SetActive(true);
        Character.enabled = true;
        Character.color = style.revealedTextColor;
        // A hinted box already shows its character, so only the answered background fades in; a
        // closed box also fades its text in from alpha 0.
        if (state == 1)
        {
            if (useAnim)
            {
                AnswerTween.enabled = true;
                AnswerTween.PlayForward();
            }
            else
            {
                // Without animation the tween is turned off and the background is set straight to
                // fully opaque white.
                AnswerTween.enabled = false;
                AnsweredImage.color = new Color(1f, 1f, 1f, 1f);
            }
        }
        else
        {
            if (useAnim)
            {
                AnswerTween.enabled = true;
                AnswerTween.PlayForward();
                AnimAlphaText.from = 0;
                AnimAlphaText.to = 1;
                AnimAlphaText.ResetToBeginning();
                AnimAlphaText.PlayForward();
            }
            else
            {
                AnswerTween.enabled = false;
                AnsweredImage.color = new Color(1f, 1f, 1f, 1f);
            }
        }

        // Set after the branch, because the branch reads the previous state to pick the animation.
        state = 2;

        StartCoroutine(SetHintedImageEnabled(false, 0.6f));
    }

    /// <summary>
    /// The game object stays active, so the blank cell still reports its size and keeps its slot in
    /// the layout.
    /// </summary>
    public void SetEmptyDisplay()
    {
        state = 3;
        BottomImage.gameObject.SetActive(false);
        HintedImage.gameObject.SetActive(false);
        AnsweredImage.gameObject.SetActive(false);
        Character.enabled = false;
    }

    /// <summary>
    /// All backgrounds are hidden, but the character stays visible in the inactive text colour.
    /// </summary>
    public void SetInactiveDisplay()
    {
        state = 4;
        BottomImage.gameObject.SetActive(false);
        HintedImage.gameObject.SetActive(false);
        AnsweredImage.gameObject.SetActive(false);
        Character.enabled = true;
        Character.color = style.inactiveTextColor;
    }

    #region Implement Ilayout Element
    private bool _ignoreLayout;
    /// <summary>
    /// Only an active, enabled component requests a rebuild; marking its RectTransform makes the
    /// parent layout recompute on its next pass.
    /// </summary>
    private void SetDirty()
    {
        if (!this.enabled || !this.isActiveAndEnabled || !this.gameObject.activeInHierarchy)
        {
            return;
        }

        LayoutRebuilder.MarkLayoutForRebuild(this.transform as RectTransform);
    }
    public virtual bool ignoreLayout
    {
        get { return _ignoreLayout; }
        set
        {
            // Returns early on an unchanged value so repeated sets do not trigger rebuilds.
            if (_ignoreLayout == value)
                return;

            _ignoreLayout = value;

            SetDirty();
        }
    }

    /// <summary>
    /// Left empty because the sizes come straight from the stored box size, so there is nothing to
    /// compute.
    /// </summary>
    public void CalculateLayoutInputHorizontal()
    {

    }
    public void CalculateLayoutInputVertical()
    {

    }

    public float flexibleHeight
    {
        get
        {
            // A value of -1 tells the layout system to ignore flexible sizing, so a group never
            // stretches the box.
            return -1f;
        }
    }

    public float flexibleWidth
    {
        get
        {
            return -1f;
        }
    }

    public int layoutPriority
    {
        get
        {
            // Priority 1 lets these values override priority-0 layout elements on the same object,
            // such as its Image.
            return 1;
        }
    }

    public float minHeight
    {
        get
        {
            return size.y;
        }
    }

    public float minWidth
    {
        get
        {
            return size.x;
        }
    }

    public float preferredHeight
    {
        get
        {
            // Preferred equals min: with a box size of (60, 60), minimum and preferred are both 60
            // on each axis.
            return minHeight;
        }
    }

    public float preferredWidth
    {
        get
        {
            return minWidth;
        }
    }
    #endregion
}
