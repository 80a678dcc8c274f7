/*
 * Moves the inner points of the line as sine waves across and above it. A phase advances with
 * time, so the wave travels.
 */
using UnityEngine;

namespace GameEffects
{
    public class LineRendererAnimationWave : LineRendererAnimation
    {
        public float m_TimeSpeed = 1;
        public Vector3 m_WaveScale = Vector3.one;
        public Vector3 m_WaveAmplitude = Vector3.one;

        float m_timePassed = 0;

        protected override void SetPositions()
        {
            // Time only advances when SetPositions runs, which happens only while the line is
            // visible.
            m_timePassed += Time.deltaTime * m_TimeSpeed;

            Quaternion rotation = Quaternion.LookRotation(m_dir.normalized);
            Vector3 up = rotation * Vector3.up;
            Vector3 right = rotation * Vector3.right;
            int lastIndex = m_LinePositions.Length - 1;
            Vector3 v0 = m_LinePositions[0];
            Vector3 v1 = m_LinePositions[lastIndex];

            for (int i = 1; i < lastIndex; ++i)
            {
                // The phase is time plus percent * PI * scale. With scale 1 the line spans half a
                // period, so both ends sit at zero offset when time is zero.
                float percent = (float)i / (float)lastIndex;
                Vector3 v1_v0 = Vector3.Lerp(v0, v1, percent);

                // An axis whose amplitude is zero or below adds no wave.
                if (m_WaveAmplitude.x > 0)
                {
                    v1_v0 += right * Mathf.Sin(m_timePassed + percent * Mathf.PI * m_WaveScale.x) * m_WaveAmplitude.x;
                }
                if (m_WaveAmplitude.y > 0)
                {
                    v1_v0 += up * Mathf.Sin(m_timePassed + percent * Mathf.PI * m_WaveScale.y) * m_WaveAmplitude.y;
                }
                m_LinePositions[i] = v1_v0;
            }

            base.SetPositions();
        }
    }

}
