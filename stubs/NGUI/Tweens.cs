// A small working stand-in for NGUI's tweens, written for this project (not NGUI's code): a tween
// moves its value from `from` to `to` over `duration` seconds of game time, then calls onFinished;
// SpringPosition eases an object to its target; TypewriterEffect reveals a label's text.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public static UITweener current;
	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	bool mStarted;
	float mStartTime, mFactor;
	int mDirection = 1;

	float amountPerDelta { get { return (duration > 0f ? 1f / duration : 1000f) * mDirection; } }
	public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); Sample(mFactor, false); } }

	void Update()
	{
		float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
		float time = ignoreTimeScale ? RealTime.time : Time.time;
		if (!mStarted) { mStarted = true; mStartTime = time + delay; }
		if (time < mStartTime) return;
		mFactor += amountPerDelta * delta;
		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f) { mFactor = 1f - (mFactor - Mathf.Floor(mFactor)); mDirection = -mDirection; }
			else if (mFactor < 0f) { mFactor = -mFactor; mFactor -= Mathf.Floor(mFactor); mDirection = -mDirection; }
		}
		if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			enabled = false;
			UITweener prev = current;
			current = this;
			try { EventDelegate.Execute(onFinished); }
			finally { current = prev; }
		}
		else Sample(mFactor, false);
	}

	/// <summary>
	/// Sample passes the clamped factor on unchanged, so every tween here moves linearly; NGUI
	/// first shapes the factor by the tween's method and animation curve.
	/// </summary>
	public void Sample(float factor, bool isFinished) { OnUpdate(Mathf.Clamp01(factor), isFinished); }
	protected abstract void OnUpdate(float factor, bool isFinished);

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }
	public void Play(bool forward)
	{
		mDirection = forward ? 1 : -1;
		enabled = true;
	}
	public void ResetToBeginning()
	{
		mStarted = false;
		mFactor = mDirection < 0 ? 1f : 0f;
		Sample(mFactor, false);
	}

	/// <summary>Adds the tween to the object, or restarts the one there, to run once over duration.</summary>
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>() ?? go.AddComponent<T>();
		comp.mStarted = false;
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.mDirection = 1;
		comp.style = Style.Once;
		comp.enabled = true;
		return comp;
	}
	protected static T Begin<T>(GameObject go, float duration, Action<T> setTarget) where T : UITweener
	{
		T comp = Begin<T>(go, duration);
		setTarget(comp);
		if (duration <= 0f) { comp.Sample(1f, true); comp.enabled = false; }
		return comp;
	}
}

/// <summary>Tweens the alpha of the widget or panel on this object.</summary>
public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;
	public float value
	{
		get { UIRect r = GetComponent<UIRect>(); return r != null ? r.alpha : 1f; }
		set { UIRect r = GetComponent<UIRect>(); if (r != null) r.alpha = value; }
	}
	protected override void OnUpdate(float f, bool finished) { value = Mathf.Lerp(from, to, f); }
	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		return Begin<TweenAlpha>(go, duration, c => { c.from = c.value; c.to = alpha; });
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	public bool worldSpace;
	public Vector3 value
	{
		get { return worldSpace ? transform.position : transform.localPosition; }
		set { if (worldSpace) transform.position = value; else transform.localPosition = value; }
	}
	protected override void OnUpdate(float f, bool finished) { value = from * (1f - f) + to * f; }
	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		return Begin<TweenPosition>(go, duration, c => { c.from = c.value; c.to = pos; });
	}
}

/// <summary>Tweens the local rotation between two sets of Euler angles.</summary>
public class TweenRotation : UITweener
{
	public Vector3 from, to;
	public Quaternion value { get { return transform.localRotation; } set { transform.localRotation = value; } }
	protected override void OnUpdate(float f, bool finished)
	{
		value = Quaternion.Euler(Mathf.Lerp(from.x, to.x, f), Mathf.Lerp(from.y, to.y, f), Mathf.Lerp(from.z, to.z, f));
	}
	public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
	{
		return Begin<TweenRotation>(go, duration, c => { c.from = c.value.eulerAngles; c.to = rot.eulerAngles; });
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }
	protected override void OnUpdate(float f, bool finished) { value = from * (1f - f) + to * f; }
	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		return Begin<TweenScale>(go, duration, c => { c.from = c.value; c.to = scale; });
	}
}

/// <summary>Eases the object's position towards target each frame, then stops and calls onFinished.</summary>
public class SpringPosition : MonoBehaviour
{
	public delegate void OnFinished();
	public static SpringPosition current;
	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public bool worldSpace, ignoreTimeScale;
	public OnFinished onFinished;

	void Update()
	{
		float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
		Vector3 pos = worldSpace ? transform.position : transform.localPosition;
		// NGUI's spring: each millisecond closes strength/1000 of the remaining distance
		float step = 1f - Mathf.Pow(1f - Mathf.Min(0.001f * strength, 1f), Mathf.Round(Mathf.Min(delta, 1f) * 1000f));
		pos = Vector3.Lerp(pos, target, step);
		// The spring stops once the squared distance is under a fixed 0.01 (0.1 units); NGUI's
		// threshold is instead a thousandth of the squared distance the spring started from.
		bool done = (pos - target).sqrMagnitude < 0.01f;
		if (done) pos = target;
		if (worldSpace) transform.position = pos; else transform.localPosition = pos;
		if (!done) return;
		enabled = false;
		SpringPosition prev = current;
		current = this;
		try { onFinished?.Invoke(); }
		finally { current = prev; }
	}
}

/// <summary>Reveals the text of the label on this object a few characters at a time.</summary>
public class TypewriterEffect : MonoBehaviour
{
	public int charsPerSecond = 20;
	string mFullText = "", mShown;
	int mOffset;
	float mNextChar;

	void Update()
	{
		UILabel label = GetComponent<UILabel>();
		if (label == null) return;
		if (label.text != mShown) { mFullText = label.text; mOffset = 0; mNextChar = RealTime.time; }
		// Characters come at one even rate, and markup such as [ff0000] is revealed a character at
		// a time; NGUI skips such tags whole and pauses after periods and new lines.
		while (mOffset < mFullText.Length && RealTime.time >= mNextChar)
		{
			mOffset++;
			mNextChar += 1f / Mathf.Max(charsPerSecond, 1);
		}
		mShown = mFullText.Substring(0, mOffset);
		label.text = mShown;
	}

	/// <summary>Shows the whole text at once.</summary>
	public void Finish()
	{
		UILabel label = GetComponent<UILabel>();
		if (label == null) return;
		if (label.text != mShown) mFullText = label.text;
		mOffset = mFullText.Length;
		mShown = mFullText;
		label.text = mShown;
	}
}
