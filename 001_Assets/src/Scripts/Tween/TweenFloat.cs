/*
 * Advances a float tween each frame using ratio = elapsed / Duration, eased between the start and
 * end values. Once the ratio passes 1, it disables itself, reports exactly mEnd and calls the
 * finish callback.
 */
using UnityEngine;
using DG;
using DG.Tweening;

namespace TweenExt
{
    public class TweenFloat : TweenValue<float>  {

	    public override void Update()
	    {
		    mPassed += Time.deltaTime;

		    var ratio =  mPassed / Duration;
		    if (ratio > 1f)
		    {
			    enabled = false;
			    mOnUpdate(mEnd);
			    mOnFinish();
		    }
		    else
		    {
			    mOnUpdate(DOVirtual.EasedValue(mStart, mEnd, ratio, EaseFunc));
		    }
	    }
    }
}
