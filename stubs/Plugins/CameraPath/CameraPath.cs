// Stand-in for the Camera Path plug-in: CameraPath, a straight-segment path through world points, with a field of
// view at each point. Positions along it are given as a share of its length, 0 to 1.
using System.Collections.Generic;
using UnityEngine;

public class CameraPath : MonoBehaviour
{
	public List<Vector3> points = new List<Vector3>();
	// Field of view at each point; a missing entry uses defaultFOV.
	public List<float> fovs = new List<float>();
	public float defaultFOV = 60f;

	float Length()
	{
		float length = 0f;
		for (int i = 1; i < points.Count; i++)
			length += Vector3.Distance(points[i - 1], points[i]);
		return length;
	}

	float PointFOV(int index)
	{
		return index < fovs.Count ? fovs[index] : defaultFOV;
	}

	// Finds the segment that holds the share and the place within it, 0 to 1.
	void Locate(float percentage, out int segment, out float t)
	{
		segment = 0;
		t = 0f;
		float length = Length();
		if (points.Count < 2 || length <= 0f)
			return;

		float at = Mathf.Clamp01(percentage) * length;
		for (int i = 1; i < points.Count; i++)
		{
			float segLength = Vector3.Distance(points[i - 1], points[i]);
			if (at <= segLength || i == points.Count - 1)
			{
				segment = i - 1;
				t = segLength > 0f ? Mathf.Clamp01(at / segLength) : 0f;
				return;
			}
			at -= segLength;
		}
	}

	public Vector3 GetPathPosition(float percentage)
	{
		if (points.Count == 0)
			return transform.position;
		if (points.Count == 1)
			return points[0];

		int segment;
		float t;
		Locate(percentage, out segment, out t);
		return Vector3.Lerp(points[segment], points[segment + 1], t);
	}

	public Vector3 GetPathDirection(float percentage)
	{
		if (points.Count < 2)
			return transform.forward;

		int segment;
		float t;
		Locate(percentage, out segment, out t);
		return (points[segment + 1] - points[segment]).normalized;
	}

	public float GetPathFOV(float percentage)
	{
		if (points.Count < 2)
			return points.Count == 1 ? PointFOV(0) : defaultFOV;

		int segment;
		float t;
		Locate(percentage, out segment, out t);
		return Mathf.Lerp(PointFOV(segment), PointFOV(segment + 1), t);
	}

	// The share of the path at the point nearest to the given one; the segments are straight, so
	// refinements are not needed.
	public float GetNearestPoint(Vector3 fromPosition, bool ignoreNormalisation, int refinements)
	{
		float length = Length();
		if (points.Count < 2 || length <= 0f)
			return 0f;

		float best = 0f;
		float bestDist = float.MaxValue;
		float walked = 0f;
		for (int i = 1; i < points.Count; i++)
		{
			Vector3 a = points[i - 1];
			Vector3 ab = points[i] - a;
			float segLength = ab.magnitude;
			float t = segLength > 0f ? Mathf.Clamp01(Vector3.Dot(fromPosition - a, ab) / (segLength * segLength)) : 0f;
			float dist = Vector3.Distance(fromPosition, a + ab * t);
			if (dist < bestDist)
			{
				bestDist = dist;
				best = (walked + segLength * t) / length;
			}
			walked += segLength;
		}
		return best;
	}
}
