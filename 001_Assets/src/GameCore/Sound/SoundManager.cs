using System.Collections.Generic;
using UnityEngine;

namespace GameCore
{
    public class SoundManager : MonoBehaviour
    {
        public const int SoundTypeBgMusic = 0;
        public const int SoundTypeBattle = 1;
        public const int SoundTypeUI = 3;
        public const int SoundTypeCount = 4;

        // the handle of the sound that actions share (a new shared sound stops the previous one)
        public static int sGameSharedHandleId = 0;
        // skill sounds of others than the player (and the player's pets) are masked
        public static bool sMaskWithoutPlayerSkillSound = false;
        public static bool sMaskWithoutPlayerPetSkillSound = false;

        private class PlayingSound
        {
            public int handle;
            public int soundId;
            public string name;
            public bool loop;
            public int priority;
            public int soundType;
        }

        private static SoundManager sInstance;

        public static SoundManager Instance
        {
            get
            {
                if (sInstance == null)
                {
                    GameObject go = new GameObject("SoundManager");
                    DontDestroyOnLoad(go);
                    sInstance = go.AddComponent<SoundManager>();
                }
                return sInstance;
            }
        }

        private SoundDataModel mDataSource;
        private readonly bool[] mMute = new bool[SoundTypeCount];
        private readonly float[] mVolume = { 1f, 1f, 1f, 1f };
        private readonly Dictionary<int, PlayingSound> mPlaying = new Dictionary<int, PlayingSound>();
        private readonly List<AudioSource> mSceneSounds = new List<AudioSource>();
        private int mNextHandle = 0;
        private int mBgMusicId = 0;
        private int mBgMusicOverlayHandle = 0;
        private AudioSource mBgMusicSource;
        private AudioSource mVoiceSource;

        void Awake()
        {
            if (sInstance == null)
            {
                sInstance = this;
            }
        }

        void OnDestroy()
        {
            if (sInstance == this)
            {
                sInstance = null;
            }
        }

        public void SetAssetDataSource(SoundDataModel dataSource)
        {
            mDataSource = dataSource;
        }

        public void MaskSkillSoundSetting(bool maskWithoutPlayer, bool maskWithoutPlayerPet)
        {
            sMaskWithoutPlayerSkillSound = maskWithoutPlayer;
            sMaskWithoutPlayerPetSkillSound = maskWithoutPlayerPet;
        }

        private bool IsKnownSound(int id)
        {
            return id > 0 && (mDataSource == null || mDataSource.GetSoundConfig(id) != null);
        }

        // Without clips a one-shot sound is over at once; looping ones play until stopped.
        private int AddPlaying(int soundId, string name, bool loop, int priority, int soundType)
        {
            int handle = ++mNextHandle;
            if (!loop)
            {
                return handle;
            }
            mPlaying[handle] = new PlayingSound
            {
                handle = handle,
                soundId = soundId,
                name = name,
                loop = loop,
                priority = priority,
                soundType = soundType
            };
            return handle;
        }

        public void PlayBgMusic(int id)
        {
            if (!IsKnownSound(id))
            {
                return;
            }
            mBgMusicId = id;
            AudioSource source = GetBgMusicSource();
            source.loop = true;
            source.Play();
        }

        // Background music played over the current one; returns its handle (0 when the id is unknown).
        public int PlayBgMusicOverlay(int id)
        {
            if (!IsKnownSound(id))
            {
                return 0;
            }
            if (mBgMusicOverlayHandle != 0)
            {
                mPlaying.Remove(mBgMusicOverlayHandle);
            }
            mBgMusicOverlayHandle = AddPlaying(id, null, true, 0, SoundTypeBgMusic);
            return mBgMusicOverlayHandle;
        }

        public void StopBgMusic()
        {
            mBgMusicId = 0;
            if (mBgMusicSource != null)
            {
                mBgMusicSource.Stop();
            }
            if (mBgMusicOverlayHandle != 0)
            {
                mPlaying.Remove(mBgMusicOverlayHandle);
                mBgMusicOverlayHandle = 0;
            }
        }

        // Plays an effect sound; returns its handle, 0 when nothing plays (unknown id, or effects muted).
        public int PlayEffect(int id, bool loop = false, int priority = 0)
        {
            if (!IsKnownSound(id) || mMute[SoundTypeBattle])
            {
                return 0;
            }
            return AddPlaying(id, null, loop, priority, SoundTypeBattle);
        }

        // Plays a sound that the UI preloaded, by its name.
        public void PlayPreloadEffect(string soundName)
        {
            if (string.IsNullOrEmpty(soundName) || mMute[SoundTypeUI])
            {
                return;
            }
            AddPlaying(0, soundName, false, 0, SoundTypeUI);
        }

        public void StopEffect(int handleId)
        {
            mPlaying.Remove(handleId);
            if (handleId == mBgMusicOverlayHandle)
            {
                mBgMusicOverlayHandle = 0;
            }
        }

        public void StopAllEffect()
        {
            List<int> handles = new List<int>(mPlaying.Keys);
            for (int i = 0; i < handles.Count; ++i)
            {
                if (handles[i] != mBgMusicOverlayHandle)
                {
                    mPlaying.Remove(handles[i]);
                }
            }
        }

        public void SetMute(int soundType, bool mute)
        {
            if (soundType < 0 || soundType >= SoundTypeCount)
            {
                return;
            }
            mMute[soundType] = mute;
            if (soundType == SoundTypeBgMusic && mBgMusicSource != null)
            {
                mBgMusicSource.mute = mute;
            }
            if (soundType == SoundTypeBattle)
            {
                for (int i = 0; i < mSceneSounds.Count; ++i)
                {
                    if (mSceneSounds[i] != null)
                    {
                        mSceneSounds[i].mute = mute;
                    }
                }
            }
        }

        public bool IsMute(int soundType)
        {
            return soundType >= 0 && soundType < SoundTypeCount && mMute[soundType];
        }

        public void SetVolume(int soundType, float value)
        {
            if (soundType < 0 || soundType >= SoundTypeCount)
            {
                return;
            }
            value = Mathf.Clamp01(value);
            mVolume[soundType] = value;
            if (soundType == SoundTypeBgMusic && mBgMusicSource != null)
            {
                mBgMusicSource.volume = value;
            }
            if (soundType == SoundTypeBattle)
            {
                for (int i = 0; i < mSceneSounds.Count; ++i)
                {
                    if (mSceneSounds[i] != null)
                    {
                        mSceneSounds[i].volume = value;
                    }
                }
            }
        }

        // Ambient sources of the scene follow the battle-effects mute and volume.
        public void AddSceneSound(AudioSource source)
        {
            if (source == null || mSceneSounds.Contains(source))
            {
                return;
            }
            source.mute = mMute[SoundTypeBattle];
            source.volume = mVolume[SoundTypeBattle];
            mSceneSounds.Add(source);
        }

        public void RemoveSceneSound(AudioSource source)
        {
            mSceneSounds.Remove(source);
        }

        public void ClearSceneSound()
        {
            mSceneSounds.Clear();
        }

        public AudioSource GetVoiceSound()
        {
            if (mVoiceSource == null)
            {
                mVoiceSource = gameObject.AddComponent<AudioSource>();
                mVoiceSource.playOnAwake = false;
            }
            return mVoiceSource;
        }

        private AudioSource GetBgMusicSource()
        {
            if (mBgMusicSource == null)
            {
                mBgMusicSource = gameObject.AddComponent<AudioSource>();
                mBgMusicSource.playOnAwake = false;
                mBgMusicSource.mute = mMute[SoundTypeBgMusic];
                mBgMusicSource.volume = mVolume[SoundTypeBgMusic];
            }
            return mBgMusicSource;
        }
    }
}
