/*
 * Animates four camera settings over time: the MapCamera's translation smooth time, rotation speed
 * and distance, and the child Camera's field of view. Awake stores the MapCamera on this object,
 * the Camera found through it, and each setting's starting value as its default. Each StartTween
 * method adds its own TweenFloat component on first use and gives it a setter that writes the
 * tweened float back to the camera. It then swaps any negative start or end value for the stored
 * default and starts the tween. Awake has to run before any StartTween call, because the defaults
 * and references come from it.
 */
using DG.Tweening;
using UnityEngine;
using Cameras;
using TweenExt;

namespace Cameras
{
    //移动速度

    public class MapCameraTweener : MonoBehaviour
    {
        TweenFloat mTranslateTween;
        TweenFloat mRotationTween;
        TweenFloat mZoomTween;
        TweenFloat mFOVTween;
        
        /// <summary>
        /// These are read once in Awake. A negative start or end passed to the matching StartTween
        /// method is replaced with one of them, so -1 means the value the camera had when Awake
        /// ran.
        /// </summary>
        float mDefaultTranslationSpeed;
        float mDefaultRotationSpeed;
        float mDefaultZoom ;
        float mDefaultFOV ;
        MapCamera mMapCamera;
        Camera mCamera;

        void Awake()
        {
            mMapCamera = GetComponent<MapCamera>();
            // The Camera is searched on the MapCamera's object and its children. Only the FOV
            // tween writes to it.
            mCamera = mMapCamera.GetComponentInChildren<Camera>();
            mDefaultTranslationSpeed = mMapCamera.translateSmoothTime;
            mDefaultRotationSpeed = mMapCamera.rotationSpeed;
            mDefaultZoom = mMapCamera.distance; 
            mDefaultFOV = mCamera.fieldOfView;
        }

        void EndOfTween()
        {
        }

        public void StartTweenTranslationSpeed(float startValue, float endValue, float speed, Ease easefunc)
        {
            // Each setting gets one TweenFloat, created on the first call and kept afterwards, so
            // later calls reuse that component instead of adding another.
            if (mTranslateTween == null)
            {
                mTranslateTween = gameObject.AddComponent<TweenFloat>();
                mTranslateTween.SetCallbacks(UpdateTranslationSpeed,EndOfTween);
            }

            if(startValue < 0)
            {
                startValue = mDefaultTranslationSpeed;
            }

            if(endValue < 0)
            {
                endValue = mDefaultTranslationSpeed;
            }

            // Speed is a rate, so the duration grows with the gap to cover. For example, going
            // from 2 to 5 at speed 1.5 takes |5 - 2| / 1.5 = 2 seconds.
            mTranslateTween.Duration = Mathf.Abs(endValue - startValue) / speed;

            mTranslateTween.EaseFunc = easefunc;
            mTranslateTween.StartTween(startValue, endValue);
        }

        void UpdateTranslationSpeed(float t)
        {
            mMapCamera.translateSmoothTime = t;
        }

        //旋转速度

        public void StartTweenRotationSpeed(float startValue, float endValue, float speed ,Ease easefunc)
        {
            if (mRotationTween == null)
            {
                mRotationTween = gameObject.AddComponent<TweenFloat>();
                mRotationTween.SetCallbacks(UpdateRotationSpeed, EndOfTween);
            }

            if (startValue < 0)
            {
                startValue = mDefaultRotationSpeed;
            }

            if (endValue < 0)
            {
                endValue = mDefaultRotationSpeed;
            }

            mRotationTween.Duration = Mathf.Abs(endValue - startValue) / speed;

            mRotationTween.EaseFunc = easefunc;
            mRotationTween.StartTween(startValue, endValue);
        }

        void UpdateRotationSpeed(float t)
        {
            mMapCamera.rotationSpeed = t;
        }

        //拉伸距离和速度
        public void StartTweenZoom(float startValue, float endValue, float speed, Ease easefunc)
        {
            if (mZoomTween == null)
            {
                mZoomTween = gameObject.AddComponent<TweenFloat>();
                mZoomTween.SetCallbacks(UpdateZoom, EndOfTween);
            }

            if (startValue < 0)
            {
                startValue = mDefaultZoom;
            }

            if (endValue < 0)
            {
                endValue = mDefaultZoom;
            }

            mZoomTween.Duration = Mathf.Abs(endValue - startValue) / speed;

            mZoomTween.EaseFunc = easefunc;
            mZoomTween.StartTween(startValue, endValue);
        }

        void UpdateZoom(float t)
        {
            mMapCamera.distance = t;
        }



        //相机视距,不等于拉伸距离
        public void StartTweenFOV(float startValue, float endValue, float duration, Ease easefunc)
        {
            if (mFOVTween == null)
            {
                mFOVTween = gameObject.AddComponent<TweenFloat>();
                mFOVTween.SetCallbacks(UpdateFOV, EndOfTween);
            }

            if (startValue < 0)
            {
                startValue = mDefaultFOV;
            }

            if (endValue < 0)
            {
                endValue = mDefaultFOV;
            }

            // Unlike the other three methods, the third argument here is the duration in seconds
            // and is used as given, not divided into the gap.
            mFOVTween.Duration = duration;

            mFOVTween.EaseFunc = easefunc;
            mFOVTween.StartTween(startValue, endValue);
        }

        void UpdateFOV(float t)
        {
            mCamera.fieldOfView = t;
        }
    }
}
