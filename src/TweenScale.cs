/*
 * Moves the local scale from its present value toward a target. The lerp is unclamped, so a factor
 * above 1 overshoots.
 */
using UnityEngine;

public class TweenScale : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale tween = Begin<TweenScale>(go, duration);
		tween.from = go.transform.localScale;
		tween.to = scale;
		tween.Play();
		return tween;
	}

	protected override void OnUpdate(float factor)
	{
		transform.localScale = Vector3.LerpUnclamped(from, to, factor);
	}
}
