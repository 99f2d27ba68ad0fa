/*
 * Declares product categories, the storage keys used by name via ToString, and purchase or unlock
 * event names.
 */
using UnityEngine;

public enum ProductClass
{
	None,
	Prop,
	Moto,
	Road,
	RoadOne,
	RoadAll,
}

enum GameDataKey
{
	isFirstPlay,
	configVersion,
	isPlaySound,
	prestige,
	selectedMoto,
	selectedRoad,
	motoLockStatus,
	roadLockStatus,
	empiricalValue,
	bestMingci,
	bestTime,
	missileCount,
	nitrogenCount,
	motoUnlockPriceText,
	roadUnlockPriceText,
	propUnlockPriceText,
	roadAllUnlockPriceText,
	isHaveGiveRateUsGift,
	lastTimeShowRateUs,
	playCount,
	nextPlayCountShowRateUs,
	lastShowUpdatesTime,
	nextPlayCountShowAD,
}

enum FlurryParamName
{
	Buy_Moto,
	Buy_Road,
	Buy_AllRoad,
	Buy_Props,
	Unlock_Moto,
	Unlock_Road,
	Champion_Info,
}
