/*
 * A singleton that gives quality colours from the qualityconfig table. The table is loaded at
 * StartupApplication or on the first lookup, whichever comes first. Keys arrive as strings and are
 * parsed as integers. The other game-state callbacks do nothing.
 */
using UnityCommon;
using UnityEngine;

namespace Framework
{
    public class ColorSettings : Singleton<ColorSettings>, IGameStateListener
    {
        const string DefaultCode = "#ffffff";

        ConfigData.RawDataIntDictionary<ConfigData.qualityconfig> mQualities;

        public void StartupApplication()
        {
            Load();
        }

        public void EnterGameState()
        {
        }

        public void LeaveGameState()
        {
        }

        public void QuitApplication()
        {
        }

        void Load()
        {
            if (mQualities == null)
            {
                mQualities = ConfigData.qualityconfig.CreateRawDataIntDictionary();
            }
        }

        /// <summary>
        /// Returns null for a non-numeric key, a missing row or an empty nameColor, so all three
        /// cases fall back to white.
        /// </summary>
        ConfigData.qualityconfig Find(string key)
        {
            Load();
            int quality;
            if (!int.TryParse(key, out quality))
                return null;
            ConfigData.qualityconfig row = mQualities.Get(quality, false);
            if (row == null || string.IsNullOrEmpty(row.nameColor))
                return null;
            return row;
        }

        // The rich-text colour code ("#rrggbb") of a quality; white for an unknown one.
        public string GetColorCode(string key)
        {
            ConfigData.qualityconfig row = Find(key);
            if (row == null)
                return DefaultCode;
            // Adds a '#' when the stored text lacks one, so "ff0000" becomes "#ff0000".
            return row.nameColor[0] == '#' ? row.nameColor : "#" + row.nameColor;
        }

        public bool GetColor(string key, out Color color)
        {
            // Checking Find first makes an unknown key return false instead of parsing the white
            // default as a success. Example: "abc" gives false and white. Stored text that
            // ColorUtility cannot parse also gives false and white.
            if (Find(key) != null && ColorUtility.TryParseHtmlString(GetColorCode(key), out color))
                return true;
            color = Color.white;
            return false;
        }
    }
}
