/*
 * Enums for pointer and custom events, 3x3 screen positions and RectTransform tween properties.
 */
using UnityEngine;

public enum P_EventType
{
	OnClick = 0,
	OnDown = 1,
	OnUp = 2,
	OnEnter = 3,
	OnExit = 4,
	CustomEventA = 5,
	CustomEventB = 6,
}

/// <summary>
/// Each value is row times three plus column, with the bottom row first: Middle is 1*3+1 = 4.
/// </summary>
public enum Position2D
{
	DownLeft = 0,
	DownMiddle = 1,
	DownRight = 2,
	MiddleLeft = 3,
	Middle = 4,
	MiddleRight = 5,
	UpLeft = 6,
	UpMiddle = 7,
	UpRight = 8
}

public enum RectTweenType
{
	SizeDelta = 0,
	AnchorPos = 1,
	LocalScale = 2,
	AnchorMax = 3,
	AnchorMin = 4,
	Pivot = 5
}
