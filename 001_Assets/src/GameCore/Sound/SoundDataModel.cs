/*
 * Loads the sound table from its default path on the first lookup and returns the row for an id.
 */
using ConfigData;

namespace GameCore
{
    public class SoundDataModel
    {
        private RawDataIntDictionary<soundconfig> mSoundConfig;

        public soundconfig GetSoundConfig(int id)
        {
            // The table is created on the first call and kept for later ones.
            if (mSoundConfig == null)
            {
                mSoundConfig = soundconfig.CreateRawDataIntDictionary();
            }
            return mSoundConfig.Get(id, false);
        }
    }
}
