/*
 * Holds one amplify step's outcome rates and protect-ticket use, all as anti-cheat ObscuredInt
 * values.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;

[Serializable]
public class NItemAmplifyData
{
	public ObscuredInt id;
	public ObscuredInt amplifyId;
	public ObscuredInt successRate;
	public ObscuredInt failRate;
	public ObscuredInt downRate;
	public ObscuredInt resetRate;
	public ObscuredInt destroyRate;
	public ObscuredInt useProtectTicket;
}
