/*
 * Replaces the inner points of the line with jittered points, drawn again on every update.
 */
using UnityEngine;

namespace GameEffects
{
    public class LineRendererAnimationRandom : LineRendererAnimation
    {
        public Vector3 m_WaveAmplitude = Vector3.one;

        protected override void SetPositions()
        {
            // m_dir is set by OnUpdate just before this call; it builds a frame aligned with the
            // line so each jitter axis is relative to it.
            Quaternion rotation = Quaternion.LookRotation(m_dir.normalized);
            Vector3 up = rotation * Vector3.up;
            Vector3 right = rotation * Vector3.right;
            Vector3 forward = rotation * Vector3.forward;

            int lastIndex = m_LinePositions.Length - 1;
            Vector3 v0 = m_LinePositions[0];
            Vector3 v1 = m_LinePositions[lastIndex];

            for(int i = 1; i < lastIndex; ++i)
            {
                // With 5 points, lastIndex is 4 and i = 2 gives 0.5, the midpoint, before each
                // axis adds a random offset within ±its amplitude.
                float percent = (float)i / (float)lastIndex;
                Vector3 v2 = Vector3.Lerp(v0, v1, percent);
                v2 += right * Random.Range(-m_WaveAmplitude.x, m_WaveAmplitude.x);
                v2 += up * Random.Range(-m_WaveAmplitude.y, m_WaveAmplitude.y);
                v2 += forward * Random.Range(-m_WaveAmplitude.z, m_WaveAmplitude.z);
                m_LinePositions[i] = v2; 
            }

            base.SetPositions();
        }
    }

}
