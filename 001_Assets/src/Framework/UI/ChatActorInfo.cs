/*
 * Holds one chat participant's identity, level, icon, job, server, VIP data, online state and
 * private-chat counters.
 */
using System.Collections.Generic;
using Common;

namespace Framework
{
    public class ChatActorInfo : RefObject
    {
        public uint actorID;
        /// <summary>
        /// Starts empty rather than null, so a new instance's name can be used as a string without
        /// a null check.
        /// </summary>
        public string actorName = string.Empty;
        public ushort actorlevel;
        public byte icon;
        public byte Job;
        public int serverID;
        // Pairs of (VIP kind flags, VIP level).
        public List<byte> vipinfo = new List<byte>();
        public bool IsGuangBo;
        public bool online;
        public float newPrivateChat_timeStamp;
        public int totalPrivateChat_Count;

        public static ChatActorInfo Create()
        {
            return new ChatActorInfo();
        }
    }
}
