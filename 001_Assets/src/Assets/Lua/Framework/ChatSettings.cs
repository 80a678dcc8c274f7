using System.Collections.Generic;
using UnityEngine;

namespace Framework
{
    public class ChatSettings
    {
        public const int MaxInput = 60;
        public const int MaxEmot = 5;

        public class Chat_requirement
        {
            public int level;
            public float cdtime;
            public List<int> recv_channel = new List<int>();
            public int maxBuf = 50;
            public string icon = string.Empty;
            public Color fullstyle_namecolor = Color.white;
            public Color fullstyle_textcolor = Color.white;
        }

        public Dictionary<int, Chat_requirement> channel_settings = new Dictionary<int, Chat_requirement>();

        static ChatSettings s_Settings;

        public static ChatSettings GetChatSettings()
        {
            if (s_Settings == null)
            {
                s_Settings = CreateDefault();
            }
            return s_Settings;
        }

        static ChatSettings CreateDefault()
        {
            ChatSettings settings = new ChatSettings();
            settings.Add(eChatChannel.eSystem, 0, 0f, new Color(1f, 0.85f, 0.3f));
            settings.Add(eChatChannel.eWorld, 10, 10f, Color.white);
            settings.Add(eChatChannel.eTeam, 1, 1f, new Color(0.4f, 0.8f, 1f));
            settings.Add(eChatChannel.eGuild, 1, 1f, new Color(0.5f, 1f, 0.5f));
            settings.Add(eChatChannel.ePrivate, 1, 1f, new Color(1f, 0.5f, 1f));
            settings.Add(eChatChannel.eUniverse, 30, 30f, new Color(1f, 0.6f, 0.2f));
            settings.Add(eChatChannel.eMap, 1, 5f, Color.white);
            return settings;
        }

        void Add(eChatChannel channel, int level, float cdtime, Color textColor)
        {
            Chat_requirement requirement = new Chat_requirement();
            requirement.level = level;
            requirement.cdtime = cdtime;
            requirement.recv_channel.Add((int)channel);
            if (channel != eChatChannel.eSystem && channel != eChatChannel.ePrivate)
            {
                requirement.recv_channel.Add((int)eChatChannel.eSystem);
            }
            requirement.icon = string.Format("chat_channel_icon_{0}", (int)channel);
            requirement.fullstyle_namecolor = new Color(0.4f, 0.8f, 1f);
            requirement.fullstyle_textcolor = textColor;
            channel_settings[(int)channel] = requirement;
        }
    }
}
