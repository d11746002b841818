using UnityEngine;
using UnityEngine.UI;

namespace RalbeVex.Public
{
	// How AY_AdsUtils draws the button that stands in the banner strip while a banner loads.
	public class AY_AdBannerButtonStyle
	{
		public bool isShow;
		public Sprite sprite;
		public Image.Type imageType = Image.Type.Simple;
		public Font textFont;
		public Color textColor = Color.black;
		public string text = string.Empty;
		public int textSize = 40;
	}
}
