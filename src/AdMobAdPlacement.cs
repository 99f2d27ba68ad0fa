/*
 * Seven screen anchor positions for ad placement, top-left through bottom-right.
 */
using UnityEngine;


public enum AdMobAdPlacement
{
	TopLeft,
	TopCenter,
	TopRight,
	Centered,
	BottomLeft,
	BottomCenter,
	BottomRight
} 
