/*
 * Runs a countdown on a sprite-text HUD. StartCountDown stores a formatter and an end callback,
 * stops any earlier run, and starts a coroutine. Each interval the coroutine calls the formatter
 * with the elapsed and total time. Once elapsed time reaches the duration, it calls the end
 * callback and stops. DoCountDownSetter and DoEndofCountDown are ready-made callbacks that show
 * the whole seconds left and clear the text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using AdvancedInspector;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Common;
using CString;
using Random = UnityEngine.Random;


namespace VELNOZO
{
    [AdvancedInspector.AdvancedInspector]
    public class VELNOZOSpriteTextCountDown : CSGUIHUDSpriteText
    {
        public delegate void CountDownSetter(VELNOZOSpriteTextCountDown cd,float t,float d);
        public delegate void EndOfCountDown(VELNOZOSpriteTextCountDown cd);

        CountDownSetter mCountDownSetter;
        EndOfCountDown mEndOfCountDown;
        public float Duration = -1f;
        float TimePassed;
        private string LastText = String.Empty;

        void Awake()
        {
            if (this_rectTransform == null)
            {
                this_rectTransform = GetComponent<RectTransform>();
            }

            // Starts disabled, and StartCountDown enables it.
            enabled = false;
        }

        public static void DoCountDownSetter(VELNOZOSpriteTextCountDown comp, float t, float d)
        {
            // Truncates toward zero: duration 10 and elapsed 2.5 shows 7.
            comp.SetText(String.Format("{0}", (int)(d-t)));

        }
        public static void DoEndofCountDown(VELNOZOSpriteTextCountDown comp)
        {
            comp.ResetChild();
        }

        public void StartCountDown(float duration, float interval, CountDownSetter formatter,EndOfCountDown endOfCountDown)
        {
            enabled = true;
            TimePassed = 0;
            mCountDownSetter = formatter;
            Duration = duration;
            LastText = String.Empty;
            mEndOfCountDown = endOfCountDown;
            StopAllCoroutines();
            StartCoroutine(StringUpdate(interval));
        }

        IEnumerator StringUpdate(float delay)
        {
            while (true)
            {

                ResetChild();
                // The formatter is called without a null check, so it must be set. It runs before
                // the end check, so the final value is shown too.
                mCountDownSetter(this, TimePassed, Duration);

                if (TimePassed >= Duration)
                {
                    if (mEndOfCountDown != null)
                    mEndOfCountDown(this);
                    break;
                }
                // Time moves by the interval, not by measured time. Duration 3 and interval 1
                // shows 3, 2, 1, 0 over four calls, then ends. An interval of 0 never advances the
                // time, so the loop never ends.
                yield return new WaitForSeconds(delay);
                TimePassed += delay;
            }
        }


    }
}
