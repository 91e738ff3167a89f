using UnityEngine;

/// <summary>
/// Easing curves. Each maps value 0..1 to a point between start and end.
/// </summary>
public static class NgMath
{
	public static float easeOutQuart(float start, float end, float value)
	{
		value--;
		end -= start;
		return -end * (value * value * value * value - 1.0f) + start;
	}

	// Overshoots the end a little and settles back on it.
	public static float spring(float start, float end, float value)
	{
		value = Mathf.Clamp01(value);
		value = (Mathf.Sin(value * Mathf.PI * (0.2f + 2.5f * value * value * value)) * Mathf.Pow(1.0f - value, 2.2f) + value) * (1.0f + (1.2f * (1.0f - value)));
		return start + (end - start) * value;
	}
}
