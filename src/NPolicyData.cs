/*
 * Holds one policy table row: bundle version and visibility, the speed check interval, the
 * seven-day package switch, test and live forum hosts, and per-platform locked contents. IsLock
 * checks that list for the running platform. The static converters turn table strings into the
 * enum values stored in it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

///////////////////////////////////////////////////////////////
///////////////////////////// Class //////////////////////////////
//////////////////////////////////////////////////////////////////

/////////////////////////////
// Policy Table Data
/////////////////////////////
public class NPolicyData
{
	/// @brief 잠금 컨텐츠 데이터
	public class NLockContent
	{
		public NPlatform					platform;
		public NPolicyLockContent			content;
	}

	public ulong						m_BundleVersion;		// Bundle Version : 0000.00.00
	public int							m_Visible;				// 번들 표시 여부 : 0 - invisible, 1 - visible
	public float						m_SpeedCheckTime;		// 스피드 핵 체크 시간
	public int							m_NeedStage7DayPackage;	// 스테이지 7일차 패키지 사용 여부 : 0 - 시작, 1 - 종료
	public string						m_ForumURL_Test;		// 포럼 URL : Test
	public string						m_ForumURL_Live;		// 포럼 URL : Live

	/// @brief 잠금 컨텐츠
	public List<NLockContent>			m_LockContent = new List<NLockContent>();


	public bool IsLock(NPolicyLockContent content, RuntimePlatform platform)
	{
		// Only IPhonePlayer maps to IOS; every other RuntimePlatform, the editor and desktop
		// included, is checked as Android.
		var target = platform == RuntimePlatform.IPhonePlayer ? NPlatform.IOS : NPlatform.Android;
		// Null entries are skipped; Find returns null when no entry matches both platform and
		// content, which gives false, while duplicate matching entries still give true.
		return null != m_LockContent.Find(s => s != null && s.platform == target && s.content == content);
	}

	#region Convert Functions

	public static NPolicyLockContent StrToLockContent(string str) 
	{
		var Type = NPolicyLockContent.None;
		try
		{
			// Case-sensitive and not trimmed; an unknown name throws, is logged, and yields None,
			// the same as in StrToPlatform below.
			Type = (NPolicyLockContent)Enum.Parse(typeof(NPolicyLockContent), str);
		} 
		catch (Exception e) {
			Debug.LogErrorFormat("StrToLockContent Error, Can not find {0}", str);
			return NPolicyLockContent.None;
		}

		return Type;
	}

	public static NPlatform StrToPlatform(string str) 
	{
		var Type = NPlatform.None;
		try
		{
			Type = (NPlatform)Enum.Parse(typeof(NPlatform), str);
		} 
		catch (Exception e) {
			Debug.LogErrorFormat("StrToPlatform Error, Can not find {0}", str);
			return NPlatform.None;
		}

		return Type;
	}

	public string GetForumURL_Test()
	{
		var Url = string.Format("http://{0}", m_ForumURL_Test);
		return Url;
	}

	public string GetForumURL_Live()
	{
		var Url = string.Format("http://{0}", m_ForumURL_Live);
		return Url;
	}

	#endregion
}
