/*
 * Holds the shared state of a value tween. StartTween stores the endpoints, resets the elapsed
 * time and enables the component, while subclasses do the per-frame work in Update. Set the
 * callbacks before starting, because TweenFloat.Update invokes both of them without null checks.
 */
using UnityEngine;
using DG.Tweening;
using CSG;

namespace TweenExt
{
    public class TweenValue<T> : MonoBehaviour {
        
        public delegate void OnValueChange(T value);
        public delegate void OnFinish();

	    public float Duration = 0f;
	    public Ease EaseFunc;

	    protected float mPassed = 0f;
	    protected T mStart;
	    protected T mEnd;
	    protected OnValueChange mOnUpdate;
	    protected OnFinish mOnFinish;

	    public void StartTween(T start, T end)
	    {
		    mStart = start;
		    mEnd = end;
		    mPassed = 0f;
		    enabled = true;
	    }

	    public void SetCallbacks(OnValueChange cb, OnFinish fb)
	    {
		    mOnUpdate = cb;
		    mOnFinish = fb;
	    }

	    public virtual void Update()
	    {
	    }
    }
}
