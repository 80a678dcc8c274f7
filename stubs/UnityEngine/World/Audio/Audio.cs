// Stand-in for Unity's UnityEngine.AudioClip, AudioSource and AudioListener (engine not available here): called members only.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public delegate void PCMReaderCallback(float[] data);
        public delegate void PCMSetPositionCallback(int position);

        private float[] m_data = new float[0];

        public AudioClip()
        {
            name = string.Empty;
        }

        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }

        public float length
        {
            get { return frequency > 0 ? (float)samples / frequency : 0f; }
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            var clip = new AudioClip();
            clip.name = name ?? string.Empty;
            clip.samples = Math.Max(0, lengthSamples);
            clip.channels = Math.Max(1, channels);
            clip.frequency = Math.Max(0, frequency);
            clip.m_data = new float[clip.samples * clip.channels];
            return clip;
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            if (data == null || offsetSamples < 0)
            {
                return false;
            }
            int start = offsetSamples * channels;
            int count = Math.Min(data.Length, m_data.Length - start);
            if (count <= 0)
            {
                return false;
            }
            Array.Copy(data, 0, m_data, start, count);
            return true;
        }

        public bool GetData(float[] data, int offsetSamples)
        {
            if (data == null || offsetSamples < 0)
            {
                return false;
            }
            int start = offsetSamples * channels;
            int count = Math.Min(data.Length, m_data.Length - start);
            if (count <= 0)
            {
                return false;
            }
            Array.Copy(m_data, start, data, 0, count);
            return true;
        }
    }

    public sealed class AudioSource : Behaviour
    {
        private bool m_playing;
        private bool m_paused;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public int priority { get; set; } = 128;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public float time { get; set; }

        /// <summary>
        /// No playback time passes in this stub, so isPlaying stays true until Stop, even for a
        /// clip that does not loop. Unity stops such a source at the clip's end.
        /// </summary>
        public bool isPlaying
        {
            get { return m_playing && !m_paused; }
        }

        public void Play()
        {
            if (clip == null)
            {
                return;
            }
            m_playing = true;
            m_paused = false;
            time = 0f;
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null)
            {
                return;
            }
            m_playing = true;
            m_paused = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            PlayOneShot(clip);
        }

        public void Pause()
        {
            if (m_playing)
            {
                m_paused = true;
            }
        }

        public void Stop()
        {
            m_playing = false;
            m_paused = false;
            time = 0f;
        }
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
