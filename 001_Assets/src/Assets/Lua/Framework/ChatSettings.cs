/*
 * Loads per-channel chat requirements from a JSON config keyed by channel number and keeps them in
 * a static cache after the first successful read. Each entry runs its OnLoaded hook before it is
 * stored in channel_settings. Callers look up a channel's requirements by its int key.
 */
using System.Collections.Generic;
using ConfigJson;
using UnityEngine;

namespace Framework
{
    public class ChatSettings
    {
        public const int MaxInput = 60;
        public const int MaxEmot = 5;
        public const string FileName = "config/chat_settings.json";

        public class Chat_requirement : JsonData
        {
            public int level;
            public float cdtime;
            public List<int> recv_channel = new List<int>();
            /// <summary>
            /// Field initializers give the starting values: a maxBuf of 50, white name and text
            /// colours, an empty icon and an empty receive-channel list.
            /// </summary>
            public int maxBuf = 50;
            public string icon = string.Empty;
            public Color fullstyle_namecolor = Color.white;
            public Color fullstyle_textcolor = Color.white;
        }

        public Dictionary<int, Chat_requirement> channel_settings = new Dictionary<int, Chat_requirement>();

        static ChatSettings s_Settings;

        // Read once; while the file cannot be read, no channel has settings (and the next call reads again).
        public static ChatSettings GetChatSettings()
        {
            if (s_Settings != null)
            {
                return s_Settings;
            }
            JsonIntDictionaryReader<Chat_requirement> reader = new JsonIntDictionaryReader<Chat_requirement>(FileName, 0);
            reader.ReadAll();
            ChatSettings settings = new ChatSettings();
            if (reader.GetData() == null)
            {
                return settings;
            }
            // Each entry's OnLoaded runs before the entry goes into the dictionary under its
            // channel key.
            foreach (KeyValuePair<int, Chat_requirement> kv in reader.GetData())
            {
                kv.Value.OnLoaded();
                settings.channel_settings[kv.Key] = kv.Value;
            }
            // The cache is set only on this success path, so a failed read is not cached.
            s_Settings = settings;
            return s_Settings;
        }
    }
}
