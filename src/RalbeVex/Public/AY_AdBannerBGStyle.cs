using UnityEngine;
using UnityEngine.UI;

namespace RalbeVex.Public
{
	// How AY_AdsUtils draws the strip behind a shown ad banner.
	public class AY_AdBannerBGStyle
	{
		public bool isShow;
		public Sprite sprite;
		public Image.Type imageType;
		public Color color = Color.white;
	}
}
