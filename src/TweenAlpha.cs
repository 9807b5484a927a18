using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from;
	public float to;

	/// <summary>
	/// Tweens the alpha of the CanvasGroup on go.
	/// </summary>
	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha tween = Begin<TweenAlpha>(go, duration);
		tween.from = go.GetComponent<CanvasGroup>().alpha;
		tween.to = alpha;
		tween.Play();
		return tween;
	}

	protected override void OnUpdate(float factor)
	{
		GetComponent<CanvasGroup>().alpha = from + (to - from) * factor;
	}
}
