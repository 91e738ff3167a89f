/*
 * Static helpers for a Unity game: hierarchy layer and child lookup, camera selection,
 * world/screen conversion, angle and vector comparison, money and time formatting, MD5 hashing and
 * merging of reward lists. The camera helpers first look in NMainCamera.sm_GlobalMainCameraList
 * and fall back to Unity's own camera list, and the screen-conversion helpers use whichever camera
 * GetCurrentCamera picks. The time and date formatters take their format strings from Localize,
 * which uses I2 Localization sources when any are loaded and otherwise asks NPacthManager.
 * GetMoneyString reads the static sm_SiPrefixs table, and the game delta-time helpers read
 * NSession's stage and time scale on each call.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

public class NUtil : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
	}

	#region 오브젝트/레이어/숫자
	public static void SetLayer(GameObject obj, int layer, string exceptName = "")
	{
		// The root's layer is set before the loop, so the root gets the layer even if its own name
		// equals exceptName.
		obj.layer = layer;
		// The result is a flat list that includes the root itself. Skipping a child named
		// exceptName does not skip that child's descendants, because they appear as separate
		// entries.
		Transform[] gos = obj.GetComponentsInChildren<Transform>();
		foreach (Transform go in gos)
		{
			if (go.name != null && go.name == exceptName)
				continue;

			go.gameObject.layer = layer;
		}
	}

	/// <summary>
	/// If minVal is greater than maxVal, the second test wins. For example, Clamp(5, 10, 0) first
	/// becomes 10 and then 0.
	/// </summary>
	public static double Clamp(double val, double minVal, double maxVal)
	{
		if (val < minVal) val = minVal;
		if (val > maxVal) val = maxVal;
		return val;
	}

	public static Int64 Clamp(Int64 val, Int64 minVal, Int64 maxVal)
	{
		if (val < minVal) val = minVal;
		if (val > maxVal) val = maxVal;
		return val;
	}

	public static int Clamp(int val, int minVal, int maxVal)
	{
		if (val < minVal) val = minVal;
		if (val > maxVal) val = maxVal;
		return val;
	}

	/// <summary>
	/// Steps by 360, so the result keeps the same rotation within [-180, 180]. For
	/// example, 270 becomes -90.
	/// </summary>
	public static Vector3 ClampHalfAngle(Vector3 inAngle)
	{
		// Values of exactly 180 or -180 are left as they are, because both loops use strict
		// comparisons.
		while (inAngle.x > 180.0f)
			inAngle.x -= 360.0f;
		while (inAngle.x < -180.0f)
			inAngle.x += 360.0f;

		while (inAngle.y > 180.0f)
			inAngle.y -= 360.0f;
		while (inAngle.y < -180.0f)
			inAngle.y += 360.0f;

		while (inAngle.z > 180.0f)
			inAngle.z -= 360.0f;
		while (inAngle.z < -180.0f)
			inAngle.z += 360.0f;
		return inAngle;
	}

	/// <summary>
	/// The loops bring the angle into [-360, 360], then Mathf.Clamp limits it to [min, max]. With
	/// the defaults, 450 becomes 90, and -90 is clamped to 0.
	/// </summary>
	public static float ClampAngle(float angle, float min = 0, float max = 360)
	{
		while (angle < -360f)
			angle += 360f;
		while (angle > 360f)
			angle -= 360f;

		return Mathf.Clamp(angle, min, max);
	}

	public static Vector3 ClampAngle(Vector3 angles)
	{
		return new Vector3(
			ClampAngle(angles.x, 0, 360),
			ClampAngle(angles.y, 0, 360),
			ClampAngle(angles.z, 0, 360)
		);
	}

	public static GameObject FindGameLocalPath(GameObject obj, string childName)
	{
		if (obj == null || childName == null)
			return null;

		GameObject parent = obj;
		// Both '/' and '\' count as separators. Each segment is searched among all descendants of
		// the previous match, not only its direct children, and the search includes that match
		// itself.
		string[] path = childName.Split('/', '\\');
		for (int i = 0; i < path.Length; ++i)
		{
			parent = FindGameObjectInChild(parent, path[i]);

			if (parent == null)
				return null;
		}
		return parent;
	}

	public static GameObject FindGameObjectInChild(GameObject obj, string childName, bool onlyActive = false)
	{
		if (obj == null || childName == null)
			return null;
		
		// The first Transform in the list whose name matches is returned, with the root checked
		// before its descendants. onlyActive chooses activeInHierarchy over activeSelf as the
		// activity test.
		Transform[] gos = obj.GetComponentsInChildren<Transform>();
		foreach (Transform go in gos)
		{
			if (onlyActive)
			{
				if (!go.gameObject.activeInHierarchy)
					continue;
			}
			else
			{
				if (!go.gameObject.activeSelf)
					continue;
			}

			if (go.name == childName)
			{
				return go.gameObject;
			}
		}
		return null;
	}

	public static Transform FindTransformInChild(LODGroup lodGroup, string childName, bool onlyActive = false)
	{
		if (lodGroup == null || childName == null)
			return null;

		LOD[] lod = lodGroup.GetLODs();

		if (lod == null)
			return null;


		// LOD levels are walked in array order. A renderer is searched from its parent only if
		// Unity currently reports it as visible to some camera, so the first visible renderer
		// whose parent subtree has a match decides the result.
		foreach (LOD item in lod)
		{
			foreach (Renderer r in item.renderers)
			{
				if (r == null)
					continue;

				if (r.isVisible)
				{
					Transform t = FindTransformInChild(r.transform.parent, childName, onlyActive);
					if (t != null)
						return t;
				}
			}
		}


		return null;
	}
	
	public static Transform FindTransformInChild(Transform obj, string childName, bool onlyActive = false)
	{
		if (obj == null || childName == null)
			return null;
		
		Transform[] gos = obj.GetComponentsInChildren<Transform>();
		foreach (Transform go in gos)
		{
			if (onlyActive) 
			{
				if (!go.gameObject.activeInHierarchy)
					continue;
			} 
			else 
			{
				if (!go.gameObject.activeSelf)
					continue;
			}
		
		
			if (go.name == childName)
			{
				return go;
			}
		}
		return null;
	}

	public static Camera GetCurrentCamera()
	{
		if (NMainCamera.sm_GlobalMainCameraList != null)
		{
			NMainCamera curMainCameraSystem = null;
			// Every camera that passes the filters overwrites curMainCameraSystem, so the last
			// qualifying entry in list order is returned, not the first.
			foreach (var cam in NMainCamera.sm_GlobalMainCameraList)
			{
				if (cam.name == "SceneCamera" || cam.name == "Preview Camera" || cam.name == "PreRenderCamera" || cam.name == "Water4Example (Advanced)ReflectionMain Camera")
					continue;
				
				UICamera uicam = cam.GetComponent<UICamera>();
				if (uicam)
					continue;

				if (!cam.enabled || !cam.gameObject.activeSelf)
					continue;

				curMainCameraSystem = cam;
			}

			if (curMainCameraSystem)
				return curMainCameraSystem.m_Camera;
		}

		Camera camera = null;

		// Fallback path when the global list is missing or holds no qualifying camera. It applies
		// the same name, UICamera and enabled/active filters to Unity's list of cameras, and again
		// the last qualifying camera wins.
		Camera[] cameras = new Camera[Camera.allCamerasCount];
		Camera.GetAllCameras(cameras);
		foreach (var cam in cameras)
		{
			if (cam == null)
				continue;

			if (cam.name == "SceneCamera" || cam.name == "Preview Camera" || cam.name == "PreRenderCamera" || cam.name == "Water4Example (Advanced)ReflectionMain Camera")
				continue;

			UICamera uicam = cam.GetComponent<UICamera>();
			if (uicam)
				continue;

			if (!cam.enabled || !cam.gameObject.activeSelf)
				continue;

			camera = cam;
		}
		return camera;
	}

	/// <summary>
	/// Counts placeholders as the smaller of the '{' and '}' counts. For example, "a{0}b{1}" splits
	/// into 3 pieces on each brace, which gives 2.
	/// </summary>
	public static int GetStrngParamCount(string str)
	{
		if (string.IsNullOrEmpty(str))
			return 0;

		var openSplitStr = str.Split( '{' );
		var closetSplitStr = str.Split('}');

		var open = 0;
		var close = 0;
		if (openSplitStr != null)
			open = openSplitStr.Length - 1;
		if (closetSplitStr != null)
			close = closetSplitStr.Length - 1;
		return Mathf.Max(0, Mathf.Min(open, close));
	}
			
	/// <summary>
	/// Maps a world point through the object layer's camera into viewport space, then back out
	/// through the GUI layer's camera. This gives a position in the GUI camera's world space, with
	/// z flattened to 0. If either camera is not found, Vector3.zero is returned.
	/// </summary>
	public static Vector3 GetScreenPos(int objLayer, int guiLayer, Vector3 wPos)
	{
		// ui cam을 찾는다
		Camera objCam = NGUITools.FindCameraForLayer(objLayer);
		if (objCam == null)
		{
			return Vector3.zero;
		}

		Camera screenCam = NGUITools.FindCameraForLayer(guiLayer);
		if (screenCam == null)
		{
			return Vector3.zero;
		}

		// 원하는 위치에 ui를 꼽고 ui위치를 지정한다
		Vector3 screenPos = screenCam.ViewportToWorldPoint(objCam.WorldToViewportPoint(wPos));

		screenPos.z = 0;

		return screenPos;
	}

	/// <summary>
	/// Returns the first list entry tagged "MainCamera". Unlike GetMainCamera, it has no fallback
	/// to Unity's camera list.
	/// </summary>
	public static NMainCamera GetMainCameraSystem()
	{
		if (NMainCamera.sm_GlobalMainCameraList != null)
		{
			foreach (var cam in NMainCamera.sm_GlobalMainCameraList)
			{
				if (cam.tag == "MainCamera")
				{
					return cam;
				}
			}
		}

		return null;
	}

	public static Camera GetMainCamera()
	{
		if (NMainCamera.sm_GlobalMainCameraList != null)
		{
			foreach (var cam in NMainCamera.sm_GlobalMainCameraList)
			{
				if (cam.tag == "MainCamera")
				{
					return cam.m_Camera;
				}
			}
		}

		Camera[] cameras = new Camera[Camera.allCamerasCount];
		Camera.GetAllCameras(cameras);
		foreach (var cam in cameras)
		{
			if (cam.tag == "MainCamera")
			{
				return cam;
			}
		}

		return null;
	}

	/// <summary>
	/// Returns the first scene camera named exactly "UI Camera", or null.
	/// </summary>
	public static Camera GetUICamera()
	{
		Camera[] sceneCamera = UnityEngine.Object.FindSceneObjectsOfType(typeof(Camera)) as Camera[];
		foreach (Camera Sc in sceneCamera)
		{
			if (Sc.name == "UI Camera")
			{
				return Sc;
			}
		}

		return null;
	}

	public static string StrTrim(string str, char cha)
	{
		if (str == null)
			return str;

		string appStr = str.Replace(cha, '\0');
		return appStr;
	}

	/// <summary>
	/// Returns the interpolation at the current _value and then advances _value, so each call
	/// reports the position from before its own step. The acceleration factor moves linearly from
	/// baseAcc at _value 0 to 2 - baseAcc at _value 1. With 1.5 that is 1.5 down to 0.5, so motion
	/// slows. _value is not clamped at 1.
	/// </summary>
	private float EaseOut(float _from, float _dest, ref float _value, float _duration, float dt, float baseAcc = 1.5f)
	{
		float result = _from + (_dest - _from) * _value;

		float acc = (2 - 2 * _value) + ((2 * _value) - 1) * (2 - baseAcc);
		_value = _value + (dt * (Mathf.Abs(_dest - _from) / _duration) * acc);

		return result;
	}

	/// <summary>
	/// This is the mirror of EaseOut. The factor goes from 2 - baseAcc at _value 0 to baseAcc at
	/// _value 1, which is 0.5 up to 1.5 with the default, so motion speeds up.
	/// </summary>
	private float EaseIn(float _from, float _dest, ref float _value, float _duration, float dt, float baseAcc = 1.5f)
	{
		float result = _from + (_dest - _from) * _value;

		float acc = (2 * _value) + ((((-1) * (2 * _value)) + 1) * (2 - baseAcc));
		_value = _value + (dt * (Mathf.Abs(_dest - _from) / _duration) * acc);

		return result;
	}

	#endregion

	#region 포지션/회전
	public static void DestroyChildren(Transform t)
	{
		bool isPlaying = Application.isPlaying;
		// During play, Destroy is deferred to the end of the frame. Detaching the child first
		// drops childCount right away; without that, GetChild(0) would keep returning the same
		// child and the loop would not end.
		while (t.childCount != 0)
		{
			Transform child = t.GetChild(0);
			if (isPlaying)
			{
				// detach it immediately
				child.parent = null;
				// then destroy it
				UnityEngine.Object.Destroy(child.gameObject);
			}
			else
			{
				UnityEngine.Object.DestroyImmediate(child.gameObject);
			}
		}
	}

	public static void DestroyImmediate(UnityEngine.Object obj)
	{
		if (obj != null)
		{
			// Application.isEditor is true in editor play mode too, so the immediate path is used
			// there as well.
			if (Application.isEditor)
			{
				UnityEngine.Object.DestroyImmediate(obj);
			}
			else
			{
				UnityEngine.Object.Destroy(obj);
			}
		}
	}

	/// <summary>
	/// The comparison is inclusive, so a difference of exactly epsilon counts as equal.
	/// </summary>
	public static bool EqualFloat(float f1, float f2, float epsilon = 0.001f)
	{
		if (Mathf.Abs(f1 - f2) <= epsilon)
			return true;
		return false;
	}

	public static bool EqualVec(Vector3 vec1, Vector3 vec2, float epsilon = 0.001f)
	{
		// Each component is tested against epsilon separately. This is a per-axis box test, not a
		// Euclidean distance test.
		Vector3 vec = vec1 - vec2;
		if (Mathf.Abs(vec.x) <= epsilon &&
			Mathf.Abs(vec.y) <= epsilon &&
			Mathf.Abs(vec.z) <= epsilon)
			return true;
		return false;
	}

	public static bool EqualVec(Vector2 vec1, Vector2 vec2, float epsilon = 0.001f)
	{
		Vector2 vec = vec1 - vec2;
		if (Mathf.Abs(vec.x) <= epsilon &&
			Mathf.Abs(vec.y) <= epsilon)
			return true;
		return false;
	}


	public static bool IsVecZero(Vector3 vec, float epsilon = 0.001f)
	{	
		if (Mathf.Abs(vec.x) <= epsilon &&
			Mathf.Abs(vec.y) <= epsilon &&
			Mathf.Abs(vec.z) <= epsilon)
			return true;
		return false;
	}

	public static bool IsVecZero(Vector2 vec, float epsilon = 0.001f)
	{	
		if (Mathf.Abs(vec.x) <= epsilon &&
			Mathf.Abs(vec.y) <= epsilon)
			return true;
		return false;
	}

	/// <summary>
	/// Uses realtimeSinceStartup, so the wait ignores Time.timeScale. After the time has passed,
	/// the coroutine yields one more frame.
	/// </summary>
	public static IEnumerator WaitForRealSecondsCo(float time)
	{
		float start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < start + time)
		{
			yield return null;
		}

		yield return null;
	}

	#endregion

	#region 기타 수학계산
	public static void Swap<T>(List<T> list, int index1, int index2)
	{
		T obj = list[index1];
		list[index1] = list[index2];
		list[index2] = obj;
	}

	public static bool TestChance(float chance)
	{
		// The integer Range excludes its maximum, so rand lies in [0, 32766/32767]. A chance of 0
		// or less never succeeds, and a chance of 1 or more always does. A chance of 0.25 succeeds
		// for rand values up to 0.25.
		float rand = (float)UnityEngine.Random.Range(0, 32767) / 32767f;
		if (chance > 0.0f && rand <= chance)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same viewport round-trip as GetScreenPos, except that the z from the GUI camera's conversion
	/// is kept.
	/// </summary>
	public static Vector3 WorldToScreen(Vector3 wPos, int wLayer, int guiLayer)
	{
		// ui cam을 찾는다
		Camera objCam = NGUITools.FindCameraForLayer(wLayer);
		if (objCam == null)
		{
			return Vector3.zero;
		}

		Camera guiCam = NGUITools.FindCameraForLayer(guiLayer);
		if (guiCam == null)
		{
			return Vector3.zero;
		}

		// 원하는 위치에 ui를 꼽고 ui위치를 지정한다
		Vector3 screenPos = guiCam.ViewportToWorldPoint(objCam.WorldToViewportPoint(wPos));
		return screenPos;
	}

	public static Vector3 WorldToScreen(Vector3 wPos)
	{
		Camera rCam = GetCurrentCamera();
		if (rCam != null)
		{
			Vector3 screenPos = rCam.WorldToScreenPoint(wPos);
			return screenPos;
		}
				
		return Vector3.zero;
	}

	/// <summary>
	/// Truncates, then applies the first prefix whose threshold 10^(pow+add_pow) is reached, but
	/// always divides by 10^pow. For example, 12345 with add_pow 0 passes 10^3 and gives "12K".
	/// With add_pow 2 the threshold is 10^5, so the result is "12,345".
	/// </summary>
	public static string GetMoneyString(double num, int add_pow = 0)
	{
		double num2 = System.Math.Truncate(num);
		string _tmpStr = string.Empty;
		for (int i = 0; i < sm_SiPrefixs.Length; i++)
		{
			if (num2 >= sm_SiPrefixs[i].GetNum(add_pow))
			{
				num2 = System.Math.Truncate(num2 / sm_SiPrefixs[i].GetNum(0));
				_tmpStr = sm_SiPrefixs[i].m_prefix;
				break;
			}
		}

		string _strNumber = string.Format("{0:#,0}", num2);
		string _strFinalNumber = string.IsNullOrEmpty(_tmpStr) ? string.Format("{0}", _strNumber) : string.Format("{0}{1}", _strNumber, _tmpStr);
		
		return _strFinalNumber;
	}

	public static string GetMoneyString(string num)
	{
		// The "#,0" format rounds away any fraction and inserts group separators for the current
		// culture. For example, "1234.6" gives "1,235".
		string _strNumber = string.Format("{0:#,0}", double.Parse(num));
		string _strFinalNumber = string.Format("{0}", _strNumber);
		return _strFinalNumber;
	}

	public static ulong GetMoneyNumber(string str)
	{
		// All commas are stripped, so a thousands-separated string such as "1,000" parses.
		string _str = str.Replace(",", "");
		// ulong.Parse throws on a negative value, a decimal point or any other non-digit text left
		// after the commas are removed.
		return ulong.Parse(_str);
	}

	public static Vector3 GetScreenToWorld(Vector3 screenPos)
	{
		// ScreenToWorldPoint treats screenPos.z as the distance in front of the camera. With a
		// perspective camera and z = 0, the result is the camera's own position.
		Camera rCam = GetCurrentCamera();
		if (rCam != null)
		{
			Vector3 wPos = rCam.ScreenToWorldPoint(screenPos);
			return wPos;
		}
		return Vector3.zero;
	}

	/// <summary>
	/// The argument is used as a world position, so this gives the same result as
	/// WorldToScreen(Vector3).
	/// </summary>
	public static Vector3 GetWorldToScreen(Vector3 screenPos)
	{
		Camera rCam = GetCurrentCamera();
		if (rCam != null)
		{
			Vector3 wPos = rCam.WorldToScreenPoint(screenPos);
			return wPos;
		}
		return Vector3.zero;
	}

	public static bool RotateFaceUp(Transform tm, Quaternion tarRot, float degreeDelta)
	{
		// Multiplying on the right turns the transform around its own local up axis by degreeDelta
		// on each call. Once it is close enough to tarRot, it snaps to tarRot exactly.
		tm.rotation = tm.rotation * Quaternion.AngleAxis(degreeDelta, Vector3.up);

		// Taking the absolute value of the dot product treats q and -q as the same rotation. A
		// value of 0.98 means the two rotations differ by roughly 23 degrees or less.
		if (Mathf.Abs(Quaternion.Dot(tm.rotation, tarRot)) >= 0.98f)
		{
			tm.rotation = tarRot;
			return true;
		}
		return false;
	}

	public static bool RotateTowards(Transform tm, Quaternion tarRot, float degreeDelta)
	{
		tm.rotation = Quaternion.RotateTowards(tm.rotation, tarRot, degreeDelta);

		if (Mathf.Abs(Quaternion.Dot(tm.rotation, tarRot)) >= 0.98f)
		{
			tm.rotation = tarRot;
			return true;
		}
		return false;
	}

	/// <summary>
	/// The dot product is compared directly, so the test only reads as an angle for unit vectors.
	/// For those, 0.99 allows about 8 degrees between them.
	/// </summary>
	public static bool IsLookFace(Vector3 v1, Vector3 v2, float test = 0.99f)
	{
		float angle = Vector3.Dot(v1, v2);
		if (angle >= test)
		{
			return true;
		}
		return false;
	}

	public static float GetClosekWiseFace(Quaternion r1, Quaternion r2)
	{
		// Applies the rotation from r1 to r2 to the forward axis. If that turns forward toward +x,
		// the result is 1; otherwise it is -1.
		Quaternion diff = r2 * Quaternion.Inverse(r1);

		if ((diff * Vector3.forward).x > 0.0f)
			return 1.0f;
		return -1.0f;
	}

	#endregion

	public static string ReplaceExt(string path, string fromExt, string toExt)
	{
		int lastDot;
		// Uses the first occurrence of fromExt, and a match at index 0 is ignored. Everything from
		// the match onward is dropped before toExt is added, so "a.png.meta" with ".png" becomes
		// "a" followed by toExt.
		if ((lastDot = path.IndexOf(fromExt)) > 0)
		{
			path = path.Remove(lastDot, path.Length - lastDot);
			path = path + toExt;
		}
		return path;
	}

	public static string Localize(string Term)
	{
		String result = string.Empty;

		// When I2 sources are loaded, an empty or missing translation falls back to the term
		// itself. On the NPacthManager path, the result stays empty if there is no instance.
		if (I2.Loc.LocalizationManager.Sources != null && I2.Loc.LocalizationManager.Sources.Count > 0)
		{
			if (!string.IsNullOrEmpty(Term))
			{
				result = I2.Loc.LocalizationManager.GetTermTranslation(Term);
			}

			if (string.IsNullOrEmpty(result))
			{
				return Term;
			}
		}
		else
		{			
			if (NPacthManager.sm_Instance != null)
			{
				result = NPacthManager.sm_Instance.Localize(Term, false);
			}
		}
		return result;
	}

	public static int RandSample(int st, int ed)
	{
		List<int> selector = new List<int>();
		// Each value from st through ed is added five times, and one list index is then drawn at
		// random.
		for (int i = st; i < ed + 1; ++i)
		{
			selector.Add(i);
			selector.Add(i);
			selector.Add(i);
			selector.Add(i);
			selector.Add(i);
		}

		return selector[UnityEngine.Random.Range(0, selector.Count - 1)];
	}

	public static bool CheckCircleIntersect(Vector3 c1pos, float c1rad, Vector3 c2pos, float c2rad)
	{
		// The distance is measured in 3D, so this tests spheres. Circles that just touch count as
		// intersecting.
		return Vector3.Distance(c1pos, c2pos) <= c1rad + c2rad;
	}

	public static Component CopyComponent(Component original, GameObject destination)
	{
		if (original == null || destination == null)
			return null;

		Type type = original.GetType();

		// Reuses a component of the same type if the destination already has one; otherwise it
		// adds one.
		Component copy = destination.GetComponent(type);
		if (copy == null)
			copy = destination.AddComponent(type);

		// Only fields returned by Type.GetFields(), which are public fields, are copied.
		// Properties and private serialized fields are not copied.
		System.Reflection.FieldInfo[] fields = type.GetFields();
		for (int i = 0; i < fields.Length; i++)
		{
			fields[i].SetValue(copy, fields[i].GetValue(original));
		}
		return copy;
	}

	public static string GetTimeSimpleString(TimeSpan timeSpan)
	{
		string TimeStr = string.Empty;
		// A negative span gives an empty string. Examples: 1 day, 2 hours and 3 minutes gives
		// "1D:2H:3M"; 5 minutes and 7 seconds gives "05:07"; 42 seconds gives "00:42".
		if (timeSpan.TotalSeconds < 0 )
		{
			return TimeStr;
		}
		if (timeSpan.Days > 0)
		{
			TimeStr = string.Format("{0}D:{1}H:{2}M", timeSpan.Days, timeSpan.Hours, timeSpan.Minutes);
		}
		else if (timeSpan.Hours > 0)
		{
			TimeStr = string.Format("{0}H:{1}M", timeSpan.Hours, timeSpan.Minutes);
		}
		else if (timeSpan.Minutes > 0)
		{
			TimeStr = string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);
		}
		else
		{
			TimeStr = string.Format("00:{0:D2}", timeSpan.Seconds);
		}

		return TimeStr;
	}

	public static string GetRemainTimeString(TimeSpan timeSpan)
	{
		string TimeStr = string.Empty;
		// The format is chosen by the largest unit that is non-zero. A span under one minute,
		// including a negative span, uses the seconds-only format.
		if (timeSpan.Days > 0)
		{
			TimeStr = string.Format(Localize("Fomat_PeriodTime_D_H"), timeSpan.Days, timeSpan.Hours);
		}
		else if (timeSpan.Hours > 0)
		{
			TimeStr = string.Format(Localize("Fomat_PeriodTime_H_M"), timeSpan.Hours, timeSpan.Minutes);
		}
		else if (timeSpan.Minutes > 0)
		{
			TimeStr = string.Format(Localize("Fomat_PeriodTime_M_S"), timeSpan.Minutes, timeSpan.Seconds);
		}
		else
		{
			TimeStr = string.Format(Localize("Fomat_PeriodTime_S"), timeSpan.Seconds);
		}

		return TimeStr;
	}

	public static string GetTimeString(System.TimeSpan timeSpan)
	{
		string TimeStr = string.Empty;
		if (timeSpan.Days > 0)
		{
			TimeStr = string.Format(Localize("Fomat_Time_D_H_M"), timeSpan.Days, timeSpan.Hours, timeSpan.Minutes);
		}
		else if (timeSpan.Hours > 0)
		{
			TimeStr = string.Format(Localize("Fomat_Time_H_M"), timeSpan.Hours, timeSpan.Minutes);
		}
		else if (timeSpan.Minutes > 0)
		{
			TimeStr = string.Format(Localize("Fomat_Time_M_S"), timeSpan.Minutes, timeSpan.Seconds);
		}
		else
		{
			TimeStr = string.Format(Localize("Fomat_Time_S"), timeSpan.Seconds);
		}

		return TimeStr;
	}

	public static string GetDateTimeString(DateTime dateTime)
	{
		// Each part is zero-padded to two digits before it is passed to the localized format as a
		// string. For example, month 3 becomes "03".
		string month = dateTime.Month > 9 ? dateTime.Month.ToString() : string.Format("0{0}", dateTime.Month);
		string day = dateTime.Day > 9 ? dateTime.Day.ToString() : string.Format("0{0}", dateTime.Day);
		string hour = dateTime.Hour > 9 ? dateTime.Hour.ToString() : string.Format("0{0}", dateTime.Hour);
		string minute = dateTime.Minute > 9 ? dateTime.Minute.ToString() : string.Format("0{0}", dateTime.Minute);

		return string.Format(Localize("Fomat_Time_Mt_D_H_M"), month, day, hour, minute);
	}

	public static Vector3 GetWorldToSceenPos(GameObject wObj, int guiLayer)
	{
		// ui cam을 찾는다
		Camera objCam = NGUITools.FindCameraForLayer(wObj.layer);
		if (objCam == null)
		{
			return Vector3.zero;
		}

		Camera screenCam = NGUITools.FindCameraForLayer(guiLayer);
		if (screenCam == null)
		{
			return Vector3.zero;
		}

		// 원하는 위치에 ui를 꼽고 ui위치를 지정한다
		Vector3 screenPos = screenCam.ViewportToWorldPoint(objCam.WorldToViewportPoint(wObj.transform.position));
		return screenPos;
	}

	#region 공통함수
	// 반올림 되는 Round. 숫자가 이상함
	public static float Round(float val, int digits)
	{
		// Math.Round defaults to rounding half to even. For example, 0.125f with 2 digits gives
		// 0.12, and the result is then narrowed back to float.
		return (float)((double)Math.Round(val, digits));
	}

	/// <summary>
	/// 문자열로 반환하기 위해서는 Round는 사용하지 말자. 숫자가 이상하다.
	/// </summary>
	public static string RoundToStr(float val, int digits)
	{
		val = (float)((double)Math.Round(val, digits));
		return val.ToString();
	}

	public static float UnscaledDeltaTime()
	{
		return Time.unscaledDeltaTime;
	}

	public static float UnscaledGameDeltaTime()
	{
		if (NSession.sm_Session != null)
		{
			if (NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Game || NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_GameView)
			{
				// Only the part of TimeScale above DefAcceleration speeds things up. It is floored
				// at 0, so dt is unscaled time times (1 + excess). An excess of 1 doubles dt.
				float timeScale = NSession.TimeScale - NConstantsCS.GameSetting.DefAcceleration;
				if (timeScale < 0)
					timeScale = 0;

				float dt = Time.unscaledDeltaTime + Time.unscaledDeltaTime * (timeScale);

				if (dt < 0)
					dt = 0;
				return dt;
			}
		}
		return Time.unscaledDeltaTime;
	}

	public static float GameDeltaTime()
	{
		const float ACC_LEVEL = 1.0f;
		if (NSession.sm_Session != null)
		{
			if (NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_Game || NSession.sm_Session.CurrentStage == NSceneStage.SceneStage_GameView)
			{
				// This equals Time.deltaTime * (2 - DefAcceleration). In game stages, a
				// DefAcceleration above 1 shortens the step and one below 1 lengthens it.
				return Time.deltaTime + (Time.deltaTime * (ACC_LEVEL - NConstantsCS.GameSetting.DefAcceleration));
			}
		}
		return Time.deltaTime;
	}

	public static string ToRGBHex(Color c)
	{
		// Alpha is dropped. ToByte truncates, so Color(1, 0.5, 0) gives "FF7F00".
		return string.Format("{0:X2}{1:X2}{2:X2}", ToByte(c.r), ToByte(c.g), ToByte(c.b));
	}

	private static byte ToByte(float f)
	{
		f = Mathf.Clamp01(f);
		return (byte)(f * 255);
	}

	public static string GetMd5Hash(MD5 md5Hash, string input)
	{
		// Convert the input string to a byte array and compute the hash.
		byte[] data = md5Hash.ComputeHash(Encoding.UTF8.GetBytes(input));

		StringBuilder sBuilder = new StringBuilder();

		// Loop through each byte of the hashed data 
		// and format each one as a hexadecimal string.
		for (int i = 0; i < data.Length; i++)
		{
			// "x2" gives two lowercase hex digits per byte, so an MD5 digest becomes a
			// 32-character string.
			sBuilder.Append(data[i].ToString("x2"));
		}

		// Return the hexadecimal string.
		return sBuilder.ToString();
	}

	// Verify a hash against a string.
	public static bool VerifyMd5Hash(MD5 md5Hash, string input, string hash)
	{
		// Hash the input.
		string hashOfInput = GetMd5Hash(md5Hash, input);

		// Create a StringComparer an compare the hashes.
		StringComparer comparer = StringComparer.OrdinalIgnoreCase;

		// The comparison ignores case, so an uppercase hex digest also verifies.
		if (0 == comparer.Compare(hashOfInput, hash))
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	public static string ConvertToUTF8(string tempStr)
	{
		Encoding utf8 = System.Text.Encoding.UTF8;
		byte[] encodedBytes = utf8.GetBytes(tempStr);

		string result = string.Empty;
		foreach (byte item in encodedBytes)
		{
			// Every UTF-8 byte is percent-encoded, including letters and digits: "A" becomes
			// "%41". "X" has no width, so a byte below 0x10 gives one hex digit; a tab becomes
			// "%9".
			result = result + "%" + string.Format("{0:X}", item);
		}
		return result;
	}

	public static float WrapAngle(float angle)
	{
		// C#'s % keeps the sign of the dividend. 370 becomes 10, 270 becomes -90, and negative
		// inputs stay negative.
		angle = angle % 360;

		if (angle > 180)
			return angle - 360;

		return angle;
	}

	public static float UnwrapAngle(float angle)
	{
		if (angle >= 0) 
			return angle;

		// Example: -90 gives 90 after the modulo, and the function returns 270.
		angle = -angle % 360;

		return 360 - angle;
	}

	public static int CompareTo(int a, int b)
	{
		return a.CompareTo(b);
	}

	public static int CompareTo(float a, float b)
	{
		return a.CompareTo(b);
	}

	public static uint IntToUint(int val)
	{
		return (uint)val;
	}

	public static int ComparePowerIndex(int my, int enemy)
	{
		// power is the percentage by which my exceeds enemy. With enemy 100: my 60 gives 4, my 80
		// gives 3, my 150 gives 2, my 160 gives 1 and my 200 gives 0. If either value is not
		// positive, my == 0 gives 4 and anything else gives 0.
		if (my > 0 && enemy > 0)
		{
			float power = ((my - enemy) / ((enemy) / 100f));
			if (power < -30)
				return 4;
			if (power < 0)
				return 3;
			if (power < 51)
				return 2;
			if (power < 71)
				return 1;
			return 0;
		}
		else
			return my == 0 ? 4 : 0;
	}

	public static Color PowerColor(int index)
	{
		// Maps the ComparePowerIndex result to a color: 2 is yellow, 3 and 4 are red, and any
		// other value, including 0 and 1, is green.
		switch (index)
		{
			case 2:
				return Color.yellow;
			case 3:
			case 4:
				return Color.red;
		}
		return Color.green;
	}	

	public static Vector3[] GetPointsInBoxCollider(BoxCollider b)
	{
		if (b == null)
			return null;

		// The corners are in the collider's local space, because center and size are local.
		// Indices 0-3 are the bottom face (-y) and 4-7 are the top face, in the same x/z order.
		Vector3[] points = new Vector3[8];
		points[0] = b.center + new Vector3(b.size.x, -b.size.y, b.size.z) * 0.5f;
		points[1] = b.center + new Vector3(-b.size.x, -b.size.y, b.size.z) * 0.5f;
		points[2] = b.center + new Vector3(-b.size.x, -b.size.y, -b.size.z) * 0.5f;
		points[3] = b.center + new Vector3(b.size.x, -b.size.y, -b.size.z) * 0.5f;
		points[4] = b.center + new Vector3(b.size.x, b.size.y, b.size.z) * 0.5f;
		points[5] = b.center + new Vector3(-b.size.x, b.size.y, b.size.z) * 0.5f;
		points[6] = b.center + new Vector3(-b.size.x, b.size.y, -b.size.z) * 0.5f;
		points[7] = b.center + new Vector3(b.size.x, b.size.y, -b.size.z) * 0.5f;

		return points;
	}

	public static int GetLastDay(int year, int mon)
	{
		System.DateTime D1, D2;
		D1 = new System.DateTime(year, mon, 1);
		// Goes to day 1 of the next month and steps back one day. For month 2 of a leap year this
		// gives 29.
		D2 = D1.AddMonths(1).AddDays(-1);

		return D2.Day;
	}

	public static List<NetRewardData> BringTogether(List<NetRewardData> orig)
	{
		// A null or empty input returns null rather than an empty list.
		if (orig == null || orig.Count <= 0)
			return null;

		List<NetRewardData> result = new List<NetRewardData>();
		for (int i = 0; i < orig.Count; ++i)
		{
			if (orig[i] == null)
				continue;

			// CardInven entries are added by reference and never merged. Every other entry is
			// merged by the pair (RewardReposit, RewardIndex).
			if (orig[i].RewardReposit == NRewardReposit.CardInven)
			{
				result.Add(orig[i]);
			}
			else
			{
				var r = result.Find(s => s.RewardReposit == orig[i].RewardReposit && s.RewardIndex == orig[i].RewardIndex);
				if (r != null)
				{
					// Counts are added onto the copy made for the first occurrence, so the input
					// objects are not changed. All other fields keep the first occurrence's
					// values.
					r.RewardCount += orig[i].RewardCount;
				}
				else
				{
					NetRewardData nr = new NetRewardData();
					nr.RewardReposit = orig[i].RewardReposit;
					nr.RewardWay = orig[i].RewardWay;
					nr.RewardGuid = orig[i].RewardGuid;
					nr.RewardIndex = orig[i].RewardIndex;
					nr.RewardCount = orig[i].RewardCount;
					nr.FinalCount = orig[i].FinalCount;
                    nr.expireDate = orig[i].expireDate;
                    nr.expireType = orig[i].expireType;
                    nr.is_lock = orig[i].is_lock;

					result.Add(nr);
				}
			}
		}

		return result;
	}

	#endregion

	#region private static variables
	/// <summary>
	/// GetMoneyString stops at the first entry whose threshold is met, so entries are checked in
	/// array order.
	/// </summary>
	protected static SiPrefix[] sm_SiPrefixs = new SiPrefix[]
	{
		new SiPrefix(3, "K"),
	};
	#endregion

	#region inner class
	protected class SiPrefix
	{
		public int m_pow;
		public string m_prefix;

		public SiPrefix(int pow, string prefix)
		{
			m_pow = pow;
			m_prefix = prefix;
		}

		/// <summary>
		/// Returns 10 raised to m_pow + add_pow. For the "K" entry with add_pow 0, that is 1000.
		/// </summary>
		public double GetNum(int add_pow = 0)
		{
			int _num = m_pow + add_pow;
			return System.Math.Pow(10.0, _num);
		}
	}
	#endregion
}
