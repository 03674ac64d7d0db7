// Stand-in for GoKit's tweens: a tween runs for its duration on the engine's loop, then calls its
// onComplete handler. Only the calls the game makes; no properties are tweened.
using System;
using UnityEngine;

public class GoTweenConfig
{
	internal Action<AbstractGoTween> onCompleteHandler;

	public GoTweenConfig onComplete(Action<AbstractGoTween> onComplete)
	{
		onCompleteHandler = onComplete;
		return this;
	}
}

public class AbstractGoTween : MonoBehaviour
{
	public float duration;
	internal GoTweenConfig config;
	private float elapsed;

	private void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed >= duration)
		{
			gameObject.SetActive(false);
			if (config.onCompleteHandler != null)
			{
				config.onCompleteHandler(this);
			}
		}
	}
}

public static class Go
{
	public static AbstractGoTween to(object target, float duration, GoTweenConfig config)
	{
		AbstractGoTween tween = new GameObject("GoTween").AddComponent<AbstractGoTween>();
		tween.duration = duration;
		tween.config = config;
		return tween;
	}
}
