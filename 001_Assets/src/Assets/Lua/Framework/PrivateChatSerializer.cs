/*
 * Converts a list of chat messages to a versioned binary blob and back. The writer keeps only
 * ChatStruct entries and writes a version number and a count, then each message's fields. A bool
 * flags whether actor info follows, and the actor's VIP entries are written as a counted list. The
 * reader checks the version and rebuilds each entry as a private-type ChatStruct, so both sides
 * must keep field order and types identical.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Common;

namespace Framework
{
    public class PrivateChatSerializer : IDisposable
    {
        /// <summary>
        /// The reader returns an empty list when the first Int32 differs from this value. Changing
        /// the layout without changing the version makes old data misread.
        /// </summary>
        internal const int Version = 1;

        MemoryStream m_Stream;
        BinaryWriter m_Writer;

        /// <summary>
        /// One stream and writer are reused for every GetBytes call. The capacity only sizes the
        /// initial buffer.
        /// </summary>
        public PrivateChatSerializer(int capacity)
        {
            m_Stream = new MemoryStream(capacity);
            m_Writer = new BinaryWriter(m_Stream, Encoding.UTF8);
        }

        public byte[] GetBytes(RefList<ChatMessageBase> messages)
        {
            // Truncating the previous output makes each call start from an empty stream.
            m_Stream.SetLength(0);
            // The entries are filtered first because the count has to be written before them.
            List<ChatStruct> chats = new List<ChatStruct>();
            for (int i = 0; i < messages.Count; i++)
            {
                ChatStruct chat = messages[i] as ChatStruct;
                if (chat != null)
                {
                    chats.Add(chat);
                }
            }
            m_Writer.Write(Version);
            m_Writer.Write(chats.Count);
            for (int i = 0; i < chats.Count; i++)
            {
                Write(chats[i]);
            }
            m_Writer.Flush();
            // ToArray copies only the written bytes, not the whole buffer capacity.
            return m_Stream.ToArray();
        }

        void Write(ChatStruct chat)
        {
            // Per-message layout: id, channel, message text as a length-prefixed UTF-8 string,
            // receive time as a ToBinary Int64, then a bool for whether an actor is present.
            m_Writer.Write(chat.id);
            m_Writer.Write(chat.channelID);
            // Null text is written as empty, so it reads back as an empty string, not null.
            m_Writer.Write(chat.msg ?? string.Empty);
            // ToBinary keeps the DateTime kind, and FromBinary restores it on read.
            m_Writer.Write(chat.receiveTime.ToBinary());
            ChatActorInfo actor = chat.actorInfo;
            m_Writer.Write(actor != null);
            if (actor == null)
            {
                return;
            }
            m_Writer.Write(actor.actorID);
            m_Writer.Write(actor.actorName ?? string.Empty);
            m_Writer.Write(actor.actorlevel);
            m_Writer.Write(actor.icon);
            m_Writer.Write(actor.Job);
            m_Writer.Write(actor.serverID);
            m_Writer.Write(actor.IsGuangBo);
            // A null vipinfo is written as a count of zero.
            int vipCount = actor.vipinfo == null ? 0 : actor.vipinfo.Count;
            m_Writer.Write(vipCount);
            for (int i = 0; i < vipCount; i++)
            {
                m_Writer.Write(actor.vipinfo[i]);
            }
        }

        public void Dispose()
        {
            // Disposing the BinaryWriter also closes the stream. A second call does nothing.
            if (m_Writer != null)
            {
                m_Writer.Dispose();
                m_Writer = null;
                m_Stream = null;
            }
        }
    }

    public class PrivateChatDeSerializer : IDisposable
    {
        /// <summary>
        /// Null or empty input, or a version mismatch, gives an empty list rather than an error.
        /// Truncated data makes the BinaryReader throw EndOfStreamException.
        /// </summary>
        public List<ChatMessageBase> GetObject(byte[] data)
        {
            List<ChatMessageBase> result = new List<ChatMessageBase>();
            if (data == null || data.Length == 0)
            {
                return result;
            }
            using (BinaryReader reader = new BinaryReader(new MemoryStream(data), Encoding.UTF8))
            {
                if (reader.ReadInt32() != PrivateChatSerializer.Version)
                {
                    return result;
                }
                int count = reader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    result.Add(Read(reader));
                }
            }
            return result;
        }

        static ChatStruct Read(BinaryReader reader)
        {
            // Every entry comes back typed as private, whatever its channel id.
            ChatStruct chat = new ChatStruct(eChatMessageType.ePrivate);
            chat.id = reader.ReadUInt32();
            chat.channelID = reader.ReadInt32();
            chat.msg = reader.ReadString();
            chat.receiveTime = DateTime.FromBinary(reader.ReadInt64());
            if (!reader.ReadBoolean())
            {
                return chat;
            }
            // Fields are read in exactly the writer's order. ChatActorInfo.Create must supply a
            // non-null vipinfo list for the adds below.
            ChatActorInfo actor = ChatActorInfo.Create();
            actor.actorID = reader.ReadUInt32();
            actor.actorName = reader.ReadString();
            actor.actorlevel = reader.ReadUInt16();
            actor.icon = reader.ReadByte();
            actor.Job = reader.ReadByte();
            actor.serverID = reader.ReadInt32();
            actor.IsGuangBo = reader.ReadBoolean();
            int vipCount = reader.ReadInt32();
            for (int i = 0; i < vipCount; i++)
            {
                actor.vipinfo.Add(reader.ReadByte());
            }
            chat.actorInfo = actor;
            return chat;
        }

        /// <summary>
        /// Holds no resources. The reader in GetObject is disposed by its using block.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
