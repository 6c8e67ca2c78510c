/*
 * Lists the achievement identifiers. Values are implicit, so each name's integer is its position
 * counting from zero, and inserting a member shifts every later value.
 */
using UnityEngine;

public enum EAchievement
{
	Scrap,
	Garbage,
	Grit,
	Waste,
	Re100Cycle,
	Re200Cycle,
	Re300Cycle,
	Crusher,

	LivingOnTheEdge,
	EscapeFromTheDeath,
	WhateverItTakes,
	SilverDust,
	GoldDust,
	KingOfTheDump,

	SwapSurvivor,
	SplitSurvivor,
	EarthquakeSurvivor,
	BlackoutSurvivor,
	SandstormSurvivor,
	SpeedSurvivor,

	CactusDestroyer,

	BabySorter,
	GreatSorter,
	MegaSorter,
	UltraSorter,
	InsaneSorter,
	NonHumanSorter,
	CuriousMind,

	RestlessFingers,
}
