using UnityEngine;
using UnityEngine.UI;

namespace RalbeVex.Public
{
	// How AY_AdsUtils draws the button that stands in the banner strip while a banner loads.
	public class AY_AdBannerButtonStyle
	{
		public bool isShow;
		public Sprite sprite;
		public Image.Type imageType;
		public Font textFont;
		public Color textColor;
		public string text;
		public int textSize;
	}
}
