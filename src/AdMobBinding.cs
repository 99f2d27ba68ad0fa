/*
 * Declares two parallel sets of five ad sizes and seven screen anchor positions.
 */
using UnityEngine;


public enum AdMobAndroidAd
{
	phone320x50,
	tablet300x250,
	tablet468x60,
	tablet728x90,
	smartBanner
}


public enum AdMobBanner
{
	Phone_320x50,
	Tablet_300x250,
	Tablet_468x60,
	Tablet_728x90,
	SmartBanner
}


public enum AdMobLocation
{
	TopLeft,
	TopCenter,
	TopRight,
	Centered,
	BottomLeft,
	BottomCenter,
	BottomRight
}
