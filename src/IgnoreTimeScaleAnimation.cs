/*
 * Extends Animation so a clip can play while Time.timeScale is zero. Each frame the coroutine
 * advances its own clock from Time.realtimeSinceStartup, writes that clock into the clip's
 * normalizedTime and samples the pose by hand. The wrap mode decides whether the clock restarts,
 * reverses or stops.
 */
using System;
using System.Collections;
using UnityEngine;
using DG;

public static class IgnoreTimeScaleAnimation
{

	/// <summary>
	/// This is an iterator, so nothing in it runs, not even the else branch, until the caller
	/// passes the result to StartCoroutine.
	/// </summary>
	public static IEnumerator Play(this Animation animation, string clipName, bool ignoreTimeScale = true, Action onComplete = null)
	{
		if (ignoreTimeScale)
		{
			AnimationState _currState = animation[clipName];
			bool isPlaying = true;
			float _progressTime = 0F;
			float _timeAtLastFrame = 0F;
			float _timeAtCurrentFrame = 0F;
			float deltaTime = 0F;
			bool _inReversePlaying = false;
			// This calls Animation's own Play, because instance methods take precedence over this
			// extension.
			animation.Play(clipName);
			_timeAtLastFrame = Time.realtimeSinceStartup;
			while (isPlaying)
			{
				_timeAtCurrentFrame = Time.realtimeSinceStartup;
				deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
				_timeAtLastFrame = _timeAtCurrentFrame;
				_progressTime += deltaTime;
				// For a 2 s clip with 0.5 s elapsed this writes 0.25, or 0.75 while playing in
				// reverse.
				_currState.normalizedTime = _inReversePlaying ? 1.0f - _progressTime / _currState.length : _progressTime / _currState.length;
				animation.Sample();
				if (_progressTime >= _currState.length)
				{
					if (_currState.wrapMode == WrapMode.Loop)

						_progressTime = 0.0f;
					else if (_currState.wrapMode == WrapMode.PingPong)
					{
						_progressTime = 0.0f;
						_inReversePlaying = !_inReversePlaying;
					}
					else if (_currState.wrapMode == WrapMode.Default)
					{
						Debug.LogWarning("A Default Anim Finished. Animation should be played with wrap mode specified.");
						isPlaying = false;
					}
					else if (_currState.wrapMode != WrapMode.ClampForever)
						isPlaying = false;
				}
				yield return new WaitForEndOfFrame();

			}
			yield return null;
			if (onComplete != null)
				onComplete();
		}
		else
		{
			if (onComplete != null)
				Debug.LogWarning("onComplete will not be called when you set \"ignoreTimeScale\" to true. Use Unity's animation handler instead!)");
			animation.Play(clipName);
		}
	}

}
