/*
 * Rewarded-video providers as bit flags, so several can be combined with bitwise OR.
 */
using System;

[Flags]
public enum ERewarderVideoType
{
	SponsorPay = 0x1,
	Vungle = 0x2,
	Applifier = 0x4,
	/// <summary>
	/// All is 0x7, the three provider bits set together.
	/// </summary>
	All = SponsorPay | Vungle | Applifier
}
