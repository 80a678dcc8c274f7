/*
 * A lazily created singleton that reads and writes integer settings through PlayerPrefs, with
 * Flush saving them.
 */
using UnityEngine;

namespace ConfigJson
{
    public class UserDefault
    {
        public const string SELECT_ROLE_INDEX = "SelectRoleIndex";
        public const string LAST_STORY_ID = "LastStoryID_";

        private static UserDefault s_instance;

        public static UserDefault Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = new UserDefault();
                }
                return s_instance;
            }
        }

        /// <summary>
        /// PlayerPrefs returns defaultValue when the key has never been set.
        /// </summary>
        public int GetInt(string key, int defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        /// <summary>
        /// The value is held by PlayerPrefs until Flush or the application quits.
        /// </summary>
        public void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public void Flush()
        {
            PlayerPrefs.Save();
        }
    }
}
