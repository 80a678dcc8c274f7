using System.Collections.Generic;
using ConfigData;
using Loaders;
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

        // One sound: its clip loads from the bundle that its soundconfig row names, then plays on its own source.
        private class PlayingSound
        {
            public int handle;
            public int soundType;
            public bool playWhenDownloaded;
            public bool downloaded;
            public bool stopped;
            public AudioSource source;
            public IAssetRef clipRef;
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
        private readonly List<int> mFinished = new List<int>();
        private readonly List<AudioSource> mSceneSounds = new List<AudioSource>();
        private int mNextHandle = 0;
        private int mBgMusicId = 0;
        private PlayingSound mBgMusic;
        private int mBgMusicOverlayHandle = 0;
        private AudioSource mVoiceSource;

        // The manager (with the sound table its loading gave it) lasts through the scenes.
        void Awake()
        {
            if (sInstance == null)
            {
                sInstance = this;
                DontDestroyOnLoad(gameObject);
            }
        }

        void OnDestroy()
        {
            if (sInstance == this)
            {
                sInstance = null;
            }
        }

        // One-shot sounds that have played out let their source and clip go.
        void Update()
        {
            mFinished.Clear();
            foreach (PlayingSound sound in mPlaying.Values)
            {
                if (sound.source.clip != null && !sound.source.isPlaying)
                {
                    mFinished.Add(sound.handle);
                }
            }
            for (int i = 0; i < mFinished.Count; ++i)
            {
                StopEffect(mFinished[i]);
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

        // Starts loading the sound's clip through the asset loader onto a new source; null when the sound table
        // has no row for the id. priority: the game's (higher wins, up to 999), turned into Unity's (0 wins, 256).
        private PlayingSound StartSound(int id, bool loop, int priority, int soundType)
        {
            soundconfig config = mDataSource != null && id > 0 ? mDataSource.GetSoundConfig(id) : null;
            if (config == null || string.IsNullOrEmpty(config.bundleName))
            {
                return null;
            }
            PlayingSound sound = new PlayingSound();
            sound.handle = ++mNextHandle;
            sound.soundType = soundType;
            sound.playWhenDownloaded = config.playWhenDownloaded;
            sound.source = gameObject.AddComponent<AudioSource>();
            sound.source.playOnAwake = false;
            sound.source.loop = loop;
            sound.source.mute = mMute[soundType];
            sound.source.volume = mVolume[soundType];
            sound.source.priority = 256 - Mathf.Clamp(priority, 0, 999) * 256 / 999;
            AssetLoader.LoadAsset<AudioClip>(new object[] { sound }, config.bundleName, config.assetName, false, 0, OnClipLoaded, () => sound.downloaded = true);
            return sound;
        }

        // A clip that had to be downloaded first plays only if its row says so (else the sound ends unheard).
        private void OnClipLoaded(object[] args, AudioClip clip, IAssetRef assetRef)
        {
            PlayingSound sound = (PlayingSound)args[0];
            if (sound.stopped)
            {
                return;
            }
            if (sound.downloaded && !sound.playWhenDownloaded)
            {
                if (sound == mBgMusic)
                {
                    mBgMusic = null;
                    mBgMusicId = 0;
                    StopSound(sound);
                }
                StopEffect(sound.handle);
                return;
            }
            assetRef.Retain();
            sound.clipRef = assetRef;
            sound.source.clip = clip;
            sound.source.Play();
        }

        private void StopSound(PlayingSound sound)
        {
            if (sound == null)
            {
                return;
            }
            sound.stopped = true;
            sound.source.Stop();
            sound.source.clip = null;
            Destroy(sound.source);
            if (sound.clipRef != null)
            {
                sound.clipRef.Release();
                sound.clipRef = null;
            }
        }

        // The same music asked again goes on playing.
        public void PlayBgMusic(int id)
        {
            if (id == mBgMusicId && mBgMusic != null)
            {
                return;
            }
            PlayingSound music = StartSound(id, true, 0, SoundTypeBgMusic);
            if (music == null)
            {
                return;
            }
            StopSound(mBgMusic);
            mBgMusic = music;
            mBgMusicId = id;
        }

        // Background music played over the current one; returns its handle (0 when the id is unknown).
        public int PlayBgMusicOverlay(int id)
        {
            PlayingSound music = StartSound(id, true, 0, SoundTypeBgMusic);
            if (music == null)
            {
                return 0;
            }
            StopEffect(mBgMusicOverlayHandle);
            mPlaying[music.handle] = music;
            mBgMusicOverlayHandle = music.handle;
            return mBgMusicOverlayHandle;
        }

        public void StopBgMusic()
        {
            mBgMusicId = 0;
            StopSound(mBgMusic);
            mBgMusic = null;
            StopEffect(mBgMusicOverlayHandle);
        }

        // Plays an effect sound; returns its handle, 0 when nothing plays (unknown id, or effects muted).
        public int PlayEffect(int id, bool loop = false, int priority = 0)
        {
            if (mMute[SoundTypeBattle])
            {
                return 0;
            }
            PlayingSound sound = StartSound(id, loop, priority, SoundTypeBattle);
            if (sound == null)
            {
                return 0;
            }
            mPlaying[sound.handle] = sound;
            return sound.handle;
        }

        // Plays a sound that the UI preloaded, by its name: no code of the project preloads one, so none plays.
        public void PlayPreloadEffect(string soundName)
        {
        }

        public void StopEffect(int handleId)
        {
            PlayingSound sound;
            if (mPlaying.TryGetValue(handleId, out sound))
            {
                mPlaying.Remove(handleId);
                StopSound(sound);
            }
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
                    StopEffect(handles[i]);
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
            ApplySetting(soundType);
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
            mVolume[soundType] = Mathf.Clamp01(value);
            ApplySetting(soundType);
        }

        // The mute and volume of a sound type reach its playing sounds (and, for battle effects, the scene's sources).
        private void ApplySetting(int soundType)
        {
            List<AudioSource> sources = new List<AudioSource>();
            if (soundType == SoundTypeBgMusic && mBgMusic != null)
            {
                sources.Add(mBgMusic.source);
            }
            foreach (PlayingSound sound in mPlaying.Values)
            {
                if (sound.soundType == soundType)
                {
                    sources.Add(sound.source);
                }
            }
            if (soundType == SoundTypeBattle)
            {
                sources.AddRange(mSceneSounds);
            }
            for (int i = 0; i < sources.Count; ++i)
            {
                if (sources[i] != null)
                {
                    sources[i].mute = mMute[soundType];
                    sources[i].volume = mVolume[soundType];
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
    }
}
