// Stand-in for NGUI (not its code): UITweener and the position, scale and rotation tweens, as the
// game's scripts use them. A tween is a component that runs in the engine's frame loop.
using UnityEngine;

// Runs from the first Update after it is added: waits `delay`, then moves its value over
// `duration` (scaled time, so it stands still while Time.timeScale is 0). A Once tween ends on its
// end value, calls onFinished, sends callWhenFinished to eventReceiver and disables itself, unless
// one of those called Reset() to play it again; enabling it later plays it again from the start.
// Loop and PingPong never end.
public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
	public enum Style { Once, Loop, PingPong }

	public delegate void OnFinished(UITweener tween);

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	// a delegate isn't copied by Instantiate, as in Unity
	[System.NonSerialized] public OnFinished onFinished;
	public GameObject eventReceiver;
	public string callWhenFinished;

	// time since the start, less the delay (negative while waiting)
	float mTime;
	bool mStarted;
	// set while the end callbacks run; Reset() clears it
	bool mFinishing;

	// plays the tween again from the start (and its delay) at the next Update
	public void Reset()
	{
		mStarted = false;
		mFinishing = false;
	}

	void Update()
	{
		if (!mStarted)
		{
			mStarted = true;
			mTime = -delay;
		}
		mTime += Time.deltaTime;
		if (mTime < 0f) return;

		float t = duration > 0f ? mTime / duration : 1f;
		if (style == Style.Once)
		{
			if (t >= 1f) Finish();
			else OnUpdate(Ease(t));
		}
		else if (style == Style.Loop) OnUpdate(Ease(t - Mathf.FloorToInt(t)));
		else
		{
			float p = t - 2 * Mathf.FloorToInt(t / 2f);
			OnUpdate(Ease(p <= 1f ? p : 2f - p));
		}
	}

	void Finish()
	{
		OnUpdate(1f);
		mFinishing = true;
		if (onFinished != null) onFinished(this);
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, this);
		if (mFinishing)
		{
			mFinishing = false;
			mStarted = false;
			enabled = false;
		}
	}

	// the eased progress for a linear progress t (0..1); each method starts at 0 and ends at 1
	float Ease(float t)
	{
		switch (method)
		{
			case Method.EaseIn: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
			case Method.EaseOut: return Mathf.Sin(t * Mathf.PI / 2f);
			case Method.EaseInOut: return (1f - Mathf.Cos(t * Mathf.PI)) / 2f;
			case Method.BounceIn: return 1f - Bounce(1f - t);
			case Method.BounceOut: return Bounce(t);
		}
		return t;
	}

	// rises to 1, bounces back and returns three times, each bounce smaller, and rests at 1
	static float Bounce(float t)
	{
		const float k = 7.5625f;
		if (t < 1f / 2.75f) return k * t * t;
		if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return k * t * t + 0.75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return k * t * t + 0.9375f; }
		t -= 2.625f / 2.75f;
		return k * t * t + 0.984375f;
	}

	// applies the value at the eased progress `factor` (0 = from, 1 = to) to the object
	protected abstract void OnUpdate(float factor);

	protected static Vector3 Lerp(Vector3 from, Vector3 to, float factor) { return from + (to - from) * factor; }
}

// moves transform.localPosition from `from` to `to`
public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor) { transform.localPosition = Lerp(from, to, factor); }
}

// scales transform.localScale from `from` to `to` (both 1 until set)
public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor) { transform.localScale = Lerp(from, to, factor); }
}

// turns transform.localRotation through the Euler angles from `from` to `to`; the angles are
// interpolated, so 0 to 359 turns the whole way round
public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		Vector3 angles = Lerp(from, to, factor);
		transform.localRotation = Quaternion.Euler(angles.x, angles.y, angles.z);
	}
}
