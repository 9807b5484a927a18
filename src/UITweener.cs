using System;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		BounceIn
	}

	public enum Style
	{
		Once,
		PingPong
	}

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay;
	public float duration;
	public Action onFinishAction;

	private float elapsed;

	/// <summary>
	/// Gets or adds the tween on go and restarts it: Linear, Once, no delay, no finish action.
	/// </summary>
	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T tween = go.GetComponent<T>();
		if (tween == null)
		{
			tween = go.AddComponent<T>();
		}
		tween.duration = duration;
		tween.method = Method.Linear;
		tween.style = Style.Once;
		tween.delay = 0;
		tween.onFinishAction = null;
		tween.elapsed = 0;
		tween.enabled = true;
		return tween;
	}

	/// <summary>
	/// Called by each Begin once from and to are set: a zero duration sets the end value at once.
	/// </summary>
	protected void Play()
	{
		if (duration <= 0)
		{
			Finish();
		}
	}

	private void Update()
	{
		elapsed += Time.deltaTime;
		float time = (elapsed - delay) / duration;
		if (time < 0)
		{
			return;
		}
		if (style == Style.Once && time >= 1)
		{
			Finish();
			return;
		}
		time = Mathf.PingPong(time, 1);
		switch (method)
		{
			case Method.EaseIn:
				time = time * time;
				break;
			case Method.EaseOut:
				time = 1 - (1 - time) * (1 - time);
				break;
			case Method.BounceIn:
				// Overshoots by a tenth and settles back.
				time = time < 0.8f ? time * 1.375f : 1.1f - (time - 0.8f) * 0.5f;
				break;
		}
		OnUpdate(time);
	}

	private void Finish()
	{
		OnUpdate(1);
		enabled = false;
		if (onFinishAction != null)
		{
			onFinishAction();
		}
	}

	protected abstract void OnUpdate(float factor);
}
