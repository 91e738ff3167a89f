/*
 * Describes one daily dungeon: an id, a name key, the weekday it opens on and its stage entries.
 * StrToDayOfWeekType turns a table string into a weekday and returns it without setting the
 * DayOfWeek field. The two getters turn the name key and the weekday into localized text through
 * NUtil.Localize.
 */
using System;
using DayOfWeek=System.DayOfWeek;
using UnityEngine;

//////////////////////////////////////////////////////////////////
///////////////////////////// Class //////////////////////////////
//////////////////////////////////////////////////////////////////
public class NDailyDungeonData
{
	public int id;
	public string				nameNs;
	public DayOfWeek DayOfWeek = DayOfWeek.Sunday;
	public System.Collections.Generic.List<NDailyDungeonStageData> stageData = new System.Collections.Generic.List<NDailyDungeonStageData>();


	public DayOfWeek StrToDayOfWeekType(string str) {
		NUtil.StrTrim(str, ' ');

		var DayType = DayOfWeek.Sunday;
		try
		{
			// Parsing is case-sensitive and also accepts numbers, so "3" gives Wednesday; any
			// string Enum.Parse rejects throws, is logged, and yields Sunday.
			DayType = (DayOfWeek)System.Enum.Parse(typeof(DayOfWeek), str);
		} catch (Exception e) {
			Debug.LogErrorFormat("StrToNDifficultytType Error, Can not find {0}", str);
			return DayOfWeek.Sunday;
		}

		return DayType;
	}

	public string GetNameNS() {
		return NUtil.Localize(nameNs);
	}

	public string GetDayOfWeekNS() {
		var str = string.Empty;

		switch(DayOfWeek)
		{
			case DayOfWeek.Sunday:		str = NUtil.Localize("Label_DailyDungeon_Sunday"); break;
			case DayOfWeek.Monday:		str = NUtil.Localize("Label_DailyDungeon_Monday"); break;
			case DayOfWeek.Tuesday:		str = NUtil.Localize("Label_DailyDungeon_Tuesday"); break;
			case DayOfWeek.Wednesday:	str = NUtil.Localize("Label_DailyDungeon_Wednesday"); break;
			case DayOfWeek.Thursday:	str = NUtil.Localize("Label_DailyDungeon_Thursday"); break;
			case DayOfWeek.Friday:		str = NUtil.Localize("Label_DailyDungeon_Friday"); break;
			case DayOfWeek.Saturday:	str = NUtil.Localize("Label_DailyDungeon_Saturday"); break;
			// A value outside the seven weekdays, such as one parsed from "9", falls here and
			// leaves the result an empty string.
			default: break;
		}

		return str;
	}
}
