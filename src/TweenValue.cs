/*
 * Animates a bare number between two values and hands each step to OnValueChange. Begin does not
 * clear that callback, so a reused tween keeps it; with none set, the tween runs but changes
 * nothing.
 */
using System;
using UnityEngine;

public class TweenValue : UITweener
{
	public float from;
	public float to;
	public Action<float> OnValueChange;

	public static TweenValue Begin(GameObject go, float duration, float from, float to)
	{
		TweenValue tween = Begin<TweenValue>(go, duration);
		tween.from = from;
		tween.to = to;
		tween.Play();
		return tween;
	}

	protected override void OnUpdate(float factor)
	{
		if (OnValueChange != null)
		{
			OnValueChange(from + (to - from) * factor);
		}
	}
}
