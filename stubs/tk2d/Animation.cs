// Stand-in for 2D Toolkit (not its code): the sprite animator, the animated sprite and the clip
// types, as the game's scripts use them. The art isn't here, so a clip has no frames: every play
// lasts tk2dSpriteAnimationClip.PlayTime (scaled time, in the engine's frame loop) and then fires
// its completion. No played clip has frames, so AnimationEventTriggered never fires by itself; a
// test fires it as the animator would, with a clip whose frames it gives.
using System;
using System.Collections.Generic;
using UnityEngine;

// the animation library asset; it holds no clips here
public class tk2dSpriteAnimation : MonoBehaviour { }

public class tk2dSpriteAnimationClip
{
	// how long every play lasts: a short run of frames
	internal const float PlayTime = 0.5f;

	public string name;
	// empty: the clips have no frame data (a test may give some)
	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];

	// a frame that isn't there is blank, with no event
	public tk2dSpriteAnimationFrame GetFrame(int frame) { return frame < frames.Length ? frames[frame] : new tk2dSpriteAnimationFrame(); }
}

public class tk2dSpriteAnimationFrame
{
	public string eventInfo = "";
}

// plays clips on the sprite of its object; a clip is known by name, and the same name gives the
// same clip object (callers compare them)
[RequireComponent(typeof(tk2dSprite))]
public class tk2dSpriteAnimator : MonoBehaviour
{
	public tk2dSpriteAnimation Library;
	[NonSerialized] public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
	[NonSerialized] public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;

	readonly Dictionary<string, tk2dSpriteAnimationClip> mClips = new Dictionary<string, tk2dSpriteAnimationClip>();
	tk2dSpriteAnimationClip mClip;
	float mTime;
	bool mPlaying;

	public tk2dBaseSprite Sprite { get { return GetComponent<tk2dBaseSprite>(); } }

	public tk2dSpriteAnimationClip GetClipByName(string name)
	{
		tk2dSpriteAnimationClip clip;
		if (!mClips.TryGetValue(name, out clip))
		{
			clip = new tk2dSpriteAnimationClip { name = name };
			mClips[name] = clip;
		}
		return clip;
	}

	// plays the clip from its start
	public void Play(string name)
	{
		mClip = GetClipByName(name);
		mTime = 0f;
		mPlaying = true;
	}

	// plays the clip last played again, or the default clip (which has no name here)
	public void Play() { Play(mClip != null ? mClip.name : ""); }

	public void Stop() { mPlaying = false; }

	public bool IsPlaying(string name) { return mPlaying && mClip.name == name; }

	void Update()
	{
		if (!mPlaying) return;
		mTime += Time.deltaTime;
		if (mTime < tk2dSpriteAnimationClip.PlayTime) return;
		// stopped before the callback, which may play the next clip
		mPlaying = false;
		if (AnimationCompleted != null) AnimationCompleted(this, mClip);
	}
}

// a sprite that plays clips itself; a clip's id is its number on this sprite, in the order of the
// names first played
public class tk2dAnimatedSprite : tk2dSprite
{
	[NonSerialized] public Action<tk2dAnimatedSprite, int> animationCompleteDelegate;

	readonly List<string> mClipNames = new List<string>();
	int mClipId = -1;
	float mTime;
	bool mPlaying;

	public void Play(string name)
	{
		mClipId = mClipNames.IndexOf(name);
		if (mClipId < 0)
		{
			mClipNames.Add(name);
			mClipId = mClipNames.Count - 1;
		}
		mTime = 0f;
		mPlaying = true;
	}

	// plays the clip last played again, or the default clip (which has no name here)
	public void Play() { Play(mClipId >= 0 ? mClipNames[mClipId] : ""); }

	public void Stop() { mPlaying = false; }

	public bool IsPlaying(string name) { return mPlaying && mClipNames[mClipId] == name; }

	void Update()
	{
		if (!mPlaying) return;
		mTime += Time.deltaTime;
		if (mTime < tk2dSpriteAnimationClip.PlayTime) return;
		mPlaying = false;
		if (animationCompleteDelegate != null) animationCompleteDelegate(this, mClipId);
	}
}
