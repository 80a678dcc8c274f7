/*
 * Draws timestamped samples as a scrolling IMGUI bar graph. Subclasses append to Samples, and each
 * OnGUI pass places every sample by its remaining age, tints it with its own color and then trims
 * the expired ones.
 */
using UnityEngine;
using System.Collections.Generic;

public class DebugGraphBase : MonoBehaviour
{
    public struct Sample
    {
        public float timestamp;
        public float value;
        public Color color;
    }

    Texture2D lineTex;
    public List<Sample> Samples = new List<Sample>();
    public float TimeLength = 5;
    public float ValueRate = 8;
    public float ValueWidth = 32;
    public float SampleTime = 0.03f;
    public Color color = Color.green;

    protected virtual void Start()
    {
        if (!lineTex)
        {
            lineTex = new Texture2D(1, 1);
        }
    }

    void Update()
    {
    }

    void OnGUI()
    {
        int tooOldIndex = -1;
        for (int i = 0; i < Samples.Count; i++)
        {
            Sample s = Samples[i];
            // Seconds left before expiry: with TimeLength 5, a stamp of 10 and a current time of
            // 12, this gives 3, so x = 3 * 32 = 96. New samples start at the right edge and drift
            // left.
            float time = s.timestamp + TimeLength - Time.unscaledTime;
            if (time < 0)
            {
                tooOldIndex = i;
                continue;
            }
            float x = 0;
            x = SampleTime;
            float y = s.value / ValueRate;
            GUI.color = s.color;
            GUI.DrawTexture(new Rect(time * ValueWidth, 0, x * ValueWidth, y), lineTex);
        }
        if (tooOldIndex >= 0)
        {
            // Removes everything up to the last expired index, which relies on Samples being in
            // timestamp order; going downward keeps the remaining indices valid.
            for (int i = tooOldIndex; i >= 0; i--)
            {
                Samples.RemoveAt(i);
            }
        }
    }
}
