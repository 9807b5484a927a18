/*
 * Moves the Graphic's colour from its present value toward a target. The lerp is unclamped, so
 * BounceIn's factor of 1.1 overshoots the target before settling back.
 */
using UnityEngine;
using UnityEngine.UI;

public class TweenColor : UITweener
{
	public Color from;
	public Color to;

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor tween = Begin<TweenColor>(go, duration);
		tween.from = go.GetComponent<Graphic>().color;
		tween.to = color;
		tween.Play();
		return tween;
	}

	protected override void OnUpdate(float factor)
	{
		GetComponent<Graphic>().color = Color.LerpUnclamped(from, to, factor);
	}
}
