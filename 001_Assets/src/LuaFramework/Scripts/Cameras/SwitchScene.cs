/*
 * Timer that runs for Duration seconds after EnableEffect and then disables itself.
 */
using UnityEngine;

namespace Cameras
{
    public class SwitchScene : MonoBehaviour
    {
        public float Duration = 1f;

        private float mElapsed;

        public float Progress
        {
            // Example: Duration 2 with 0.5 s elapsed gives 0.25; a Duration of zero or less gives
            // 1.
            get { return Duration > 0f ? Mathf.Clamp01(mElapsed / Duration) : 1f; }
        }

        public void EnableEffect()
        {
            mElapsed = 0f;
            enabled = true;
        }

        void Update()
        {
            mElapsed += Time.deltaTime;
            if (mElapsed >= Duration)
            {
                enabled = false;
            }
        }
    }
}
