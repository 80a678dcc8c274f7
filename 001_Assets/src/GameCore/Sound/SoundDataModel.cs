using ConfigData;

namespace GameCore
{
    // Where the sound manager finds its sounds: the sound table (config/rawdata/soundconfig), read on first use.
    public class SoundDataModel
    {
        private RawDataIntDictionary<soundconfig> mSoundConfig;

        public soundconfig GetSoundConfig(int id)
        {
            if (mSoundConfig == null)
            {
                mSoundConfig = soundconfig.CreateRawDataIntDictionary();
            }
            return mSoundConfig.Get(id, false);
        }
    }
}
