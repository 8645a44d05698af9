// Stand-in for NGUI's UITweener (base of the Tween* components: moves a value from "from" to "to" over frames).
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public Style style = Style.Once;

    /// <summary>
    /// Shapes the progress in NGUI (a UnityEngine.AnimationCurve there). The engine stand-in has no
    /// AnimationCurve yet, so the curve is only carried over from tween to tween and progress stays linear.
    /// </summary>
    public object animationCurve;

    public bool ignoreTimeScale = true;

    public float delay;

    public float duration = 1f;

    /// <summary>Run when a Once tween reaches its end, in either direction.</summary>
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    private bool mStarted;
    private float mDelayLeft;
    private float mFactor;
    private float mDirection = 1f;

    /// <summary>Advances the tween by one frame; a Once tween that reaches its end sets the end value, turns off and runs onFinished.</summary>
    private void Update()
    {
        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (!mStarted)
        {
            mStarted = true;
            mDelayLeft = delay;
        }
        if (mDelayLeft > 0f)
        {
            mDelayLeft -= dt;
            if (mDelayLeft > 0f)
            {
                return;
            }
            dt = -mDelayLeft;
            mDelayLeft = 0f;
        }
        mFactor += (duration > 0f ? dt / duration : 1f) * mDirection;
        if (style == Style.Loop)
        {
            if (mFactor > 1f || mFactor < 0f)
            {
                mFactor -= Mathf.Floor(mFactor);
            }
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 2f - mFactor;
                mDirection = -mDirection;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mDirection = -mDirection;
            }
            mFactor = Mathf.Clamp01(mFactor);
        }
        else if ((mDirection > 0f && mFactor >= 1f) || (mDirection < 0f && mFactor <= 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            EventDelegate.Execute(onFinished);
            return;
        }
        Sample(mFactor, false);
    }

    private void Sample(float factor, bool isFinished)
    {
        OnUpdate(Mathf.Clamp01(factor), isFinished);
    }

    /// <summary>Applies the value at this share of the way from "from" to "to".</summary>
    protected abstract void OnUpdate(float factor, bool isFinished);

    public void Play()
    {
        Play(true);
    }

    /// <summary>Turns the tween on, running toward "to" (forward) or back toward "from".</summary>
    public void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        enabled = true;
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    /// <summary>Puts the value back at the start of the current direction; the delay counts again.</summary>
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    public void AddOnFinished(EventDelegate.Callback callback)
    {
        EventDelegate.Add(onFinished, callback);
    }
}
