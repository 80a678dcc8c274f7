/*
 * Computes a knocked-up object's height frame by frame. Tick first follows an eased curve from 0
 * to the hit height over the fly-up time, then falls from rest under constant gravity, clamped to
 * the maximum height. On reaching ground, Bounding either relaunches a lower, shorter bounce
 * through HitByImpluse or stops. It stops when the bounce would stay under sMinFloatHeight, and
 * then it clears the useful flag and calls the landing callback. IsUseful tells the caller whether
 * ticking should go on.
 */
using DG.Tweening;
using UnityEngine;

namespace GameLogic
{
    public class Force
    {
        public delegate void OnLandingEvent();
        public const float sGravity = -10.0f;
        public const float sMinFloatHeight = 0.25f;

        private Vector3 mForceDir;
        private float mSpeed;  //飞行方向的速度 m/s
        private float mBouncing;  //回弹的系数(0-1)
        private DG.Tweening.Ease mEaseFunc;
        private float mMaxHeight;
        private float mHitFlyHeight;
        public float mLastFlyHeight;
        private float mFlyUpTime;  //飞行时间
        private float mFlyUpTimePass;  //已过飞行时间
        private float mCurHeight;  //已过高度
        private bool mUsefull = false;
        private OnLandingEvent mOnLanding = null;

        public Force(float curHeight, float flyHeight, float flytime, float bouncing, float maxHeight, DG.Tweening.Ease func, OnLandingEvent onlanding)
        {
            HitByImpluse(curHeight, flyHeight, flytime, bouncing, maxHeight, func);
            mLastFlyHeight = 0.0f;
            mOnLanding = onlanding;
        }
        
        public bool IsUseful()
        {
            return mUsefull;
        }

        public void HitByImpluse(float curHeight, float flyHeight, float flytime, float bouncing, float maxHeight, DG.Tweening.Ease func)
        {
            mSpeed = 0;
            mCurHeight = curHeight;
            mHitFlyHeight = flyHeight;
            mFlyUpTimePass = 0;
            mFlyUpTime = flytime;            
            mBouncing = bouncing;
            mMaxHeight = maxHeight;
            mEaseFunc = func;
            mUsefull = true;
        }

        public float ReachTop(float y)
        {
            if (y > mMaxHeight)
            {
                mSpeed = 0;
                // Zeroes the speed and sets elapsed time 0.05 s short of the fly-up time, so a
                // following Tick shorter than 0.05 s returns to the eased curve near its end.
                mFlyUpTimePass = mFlyUpTime - 0.05f;
                return mMaxHeight;
            }
            return y;
        }

        public float Tick(float deltatime)
        {
            mFlyUpTimePass += deltatime;
            var percent = mFlyUpTimePass / mFlyUpTime;
            // A fly-up time of 0 gives an infinite or NaN percent, which fails this test and goes
            // straight to the gravity phase.
            if (percent < 1.0f)
            {
                mCurHeight = DOVirtual.EasedValue(0, mHitFlyHeight, percent, mEaseFunc);
                mLastFlyHeight = mCurHeight;
                return mCurHeight;
            }
            mSpeed += sGravity * deltatime;
            mCurHeight += mSpeed * deltatime;
            if (mCurHeight < 0)
            {
                mCurHeight = 0;
                Bounding();
            }
            else
                mCurHeight = ReachTop(mCurHeight);
            mLastFlyHeight = mCurHeight;
            return mCurHeight;
        }

        public void Bounding()
        {
            // Bounce height is v²/(2|g|) scaled by bouncing. Landing at -6 m/s with bouncing 0.5
            // gives 36/20*0.5 = 0.9, which is above 0.25, so a new 0.9 rise runs over half the
            // previous fly time.
            float newy = Mathf.Abs(mSpeed * mSpeed / sGravity / 2 * mBouncing);
            if (newy < sMinFloatHeight)
            {
                mSpeed = 0;
                mUsefull = false;
                if (mOnLanding != null)
                    mOnLanding();
                return;
            }
            else
                HitByImpluse(mCurHeight, newy, mFlyUpTime * mBouncing, mBouncing, mMaxHeight, mEaseFunc);                   
        }
    }
}
