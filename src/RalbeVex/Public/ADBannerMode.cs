/*
 * Banner display modes; hide is 2 and force is 3, unlike declaration order.
 */
using UnityEngine;

namespace RalbeVex.Public
{
	public enum ADBannerMode
	{
		careLess=0,
		show = 1,
		force = 3,
		hide = 2
	}
}
