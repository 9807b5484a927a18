/*
 * Moves the local position from where it is toward a target. The lerp is unclamped, so BounceIn's
 * factor of 1.1 goes a tenth past the target.
 */
using UnityEngine;

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	public static TweenPosition Begin(GameObject go, float duration, Vector3 position)
	{
		TweenPosition tween = Begin<TweenPosition>(go, duration);
		tween.from = go.transform.localPosition;
		tween.to = position;
		tween.Play();
		return tween;
	}

	protected override void OnUpdate(float factor)
	{
		transform.localPosition = Vector3.LerpUnclamped(from, to, factor);
	}
}
