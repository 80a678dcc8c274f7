// Stand-in for the game's server (not available here): takes the client's handshake, sends a file's packets, echoes 250/x.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using NetWorkUnit;
using UnityCommon;

namespace GameServer
{
    // GameServer <port> [file]: listens on 127.0.0.1 (port 0 picks a free one and prints it), serves one
    // client at a time. Handshake as NetTCP does it: the tgw_l7_forward header, the client's salt,
    // our salt back, then the client's key CRC. Then it plays the file's lines to the client (see
    // Script), prints each packet the client sends, and sends back those of the echo system (250/x)
    // with the same ids, series and body; all framed by the game's own NetPacket.
    public static class Program
    {
        public const byte EchoSys = 250;

        public static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || args.Length > 2 || !int.TryParse(args[0], out port) || port < 0 || port > 65535)
            {
                Console.Error.WriteLine("usage: GameServer <port> [packet file]");
                return 2;
            }
            List<Script.Step> steps = new List<Script.Step>();
            if (args.Length == 2)
            {
                try
                {
                    steps = Script.Parse(File.ReadAllLines(args[1]));
                }
                catch (Exception e) when (e is FormatException || e is IOException)
                {
                    Console.Error.WriteLine(args[1] + ": " + e.Message);
                    return 2;
                }
            }
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("GameServer listening on 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            while (true)
            {
                using (Socket client = listener.AcceptSocket())
                {
                    var session = new Session(new NetworkStream(client));
                    try
                    {
                        session.Serve(client.RemoteEndPoint, steps);
                    }
                    catch (Exception e) when (e is IOException || e is SocketException)
                    {
                        Console.WriteLine("client gone: " + e.Message);
                    }
                    session.Close();
                }
            }
        }
    }

    // One client's connection: the reader (this thread) and the file's player (its own thread).
    class Session
    {
        readonly NetworkStream _stream;
        readonly Dictionary<int, int> _received = new Dictionary<int, int>();
        bool _closed;

        public Session(NetworkStream stream)
        {
            _stream = stream;
        }

        public void Serve(EndPoint peer, List<Script.Step> steps)
        {
            string header = ReadHeader(_stream);
            if (header == null || !header.StartsWith("tgw_l7_forward"))
            {
                Console.WriteLine("bad header from " + peer);
                return;
            }
            var word = new byte[4];
            _stream.ReadExactly(word, 0, 4);
            int clientSalt = BitConverter.ToInt32(word, 0);
            int serverSalt = Environment.TickCount ^ Utils.GetTime();
            _stream.Write(BitConverter.GetBytes(serverSalt), 0, 4);

            var encoder = new Encrypt();
            encoder.SetSelfSalt(serverSalt);
            encoder.SetTargetSalt(clientSalt);
            _stream.ReadExactly(word, 0, 2);
            if (BitConverter.ToUInt16(word, 0) != (ushort)encoder.GetKeyCRC())
            {
                Console.WriteLine("key crc mismatch, closing");
                return;
            }
            Console.WriteLine("client " + peer + " ready");
            new Thread(() => Play(steps)) { IsBackground = true }.Start();

            var framer = new NetTCP();
            NetPoolManager pool = Singleton<NetPoolManager>.Instance();
            pool.AllocRecvQueue();
            var buff = new byte[64 * 1024];
            int used = 0;
            while (true)
            {
                if (used == buff.Length)
                {
                    Array.Resize(ref buff, buff.Length * 2);
                }
                int size = _stream.Read(buff, used, buff.Length - used);
                if (size <= 0)
                {
                    Console.WriteLine("client closed");
                    return;
                }
                used = Frame(framer, buff, used + size, encoder);
                NetPacket pack;
                while ((pack = pool.GetRecvPacket(0)) != null)
                {
                    encoder.Encode(pack.GetData(), NetPacket.HEADER_SIZE, pack.BodyLength);
                    if (!pack.CheckCRC())
                    {
                        Console.WriteLine("crc mismatch in packet " + pack.SysId + " " + pack.MsgId);
                    }
                    bool echo = pack.SysId == Program.EchoSys;
                    Console.WriteLine("client sent " + pack.SysId + " " + pack.MsgId + " (" + pack.BodyLength + " bytes)" + (echo ? ", echoed" : ""));
                    if (echo)
                    {
                        pack.Packet(null);
                        Send(pack);
                    }
                    lock (_received)
                    {
                        int key = pack.SysId << 8 | pack.MsgId;
                        int count;
                        _received.TryGetValue(key, out count);
                        _received[key] = count + 1;
                        Monitor.PulseAll(_received);
                    }
                    pool.RecycleNetPacket(pack);
                }
            }
        }

        public void Close()
        {
            lock (_received)
            {
                _closed = true;
                Monitor.PulseAll(_received);
            }
        }

        void Send(NetPacket pack)
        {
            lock (_stream)
            {
                _stream.Write(pack.GetData(), 0, pack.PackageLength);
            }
        }

        // Plays the file's steps in order; the n-th wait-for of an id pair waits for the client's n-th packet of it.
        void Play(List<Script.Step> steps)
        {
            var claimed = new Dictionary<int, int>();
            try
            {
                foreach (Script.Step step in steps)
                {
                    if (step.Packet != null)
                    {
                        NetPacket pack = step.Packet();
                        Send(pack);
                        Console.WriteLine("sent " + pack.SysId + " " + pack.MsgId + " (" + pack.BodyLength + " bytes)");
                    }
                    else if (step.WaitFor >= 0)
                    {
                        int want;
                        claimed.TryGetValue(step.WaitFor, out want);
                        claimed[step.WaitFor] = ++want;
                        lock (_received)
                        {
                            int got;
                            while (!_closed && (!_received.TryGetValue(step.WaitFor, out got) || got < want))
                            {
                                Monitor.Wait(_received);
                            }
                            if (_closed)
                            {
                                return;
                            }
                        }
                    }
                    else
                    {
                        Thread.Sleep(step.WaitMs);
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
            }
        }

        // Reads the frames in buff into the pool's queue; returns how many bytes of a partial frame are kept at its start.
        static int Frame(NetTCP framer, byte[] buff, int size, Encrypt encoder)
        {
            int start = 0;
            int remain = 0;
            NetTCP.ReadNetPackCode code;
            do
            {
                code = framer.ReadNetPack(buff, size, ref start, ref remain, encoder);
            }
            while (code == NetTCP.ReadNetPackCode.eReadNext && start < size);
            if (code != NetTCP.ReadNetPackCode.eNeedMergePackage)
            {
                return 0;
            }
            Array.Copy(buff, remain, buff, 0, size - remain);
            return size - remain;
        }

        static string ReadHeader(Stream stream)
        {
            var text = new StringBuilder();
            while (text.Length < 1024)
            {
                int b = stream.ReadByte();
                if (b < 0)
                {
                    return null;
                }
                text.Append((char)b);
                if (text.Length >= 4 && text.ToString(text.Length - 4, 4) == "\r\n\r\n")
                {
                    return text.ToString();
                }
            }
            return null;
        }
    }

    // The packet file, one step a line (README, "Game server"):
    //   SID PID [TYPE:VALUE ...]   a packet; TYPE is one of protocols.txt's: bool char uchar short ushort
    //                              int uint int64 uint64 float string (a string runs to the next blank)
    //   wait MS                    a pause of MS milliseconds
    //   wait-for SID PID           until the client has sent SID/PID (once more than earlier wait-fors of it took)
    //   # ...                      a comment, from a word that starts with # to the line's end
    public static class Script
    {
        public class Step
        {
            public Func<NetPacket> Packet;
            public int WaitFor = -1;
            public int WaitMs;
        }

        public static List<Step> Parse(string[] lines)
        {
            var steps = new List<Step>();
            for (int n = 0; n < lines.Length; n++)
            {
                var words = new List<string>(lines[n].Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
                int comment = words.FindIndex(w => w.StartsWith("#"));
                if (comment >= 0)
                {
                    words.RemoveRange(comment, words.Count - comment);
                }
                if (words.Count == 0)
                {
                    continue;
                }
                try
                {
                    steps.Add(ParseStep(words.ToArray()));
                }
                catch (Exception e) when (e is FormatException || e is OverflowException)
                {
                    throw new FormatException("line " + (n + 1) + ": " + e.Message);
                }
            }
            return steps;
        }

        static Step ParseStep(string[] words)
        {
            if (words[0] == "wait" && words.Length == 2)
            {
                return new Step { WaitMs = Math.Max(0, int.Parse(words[1], CultureInfo.InvariantCulture)) };
            }
            if (words[0] == "wait-for" && words.Length == 3)
            {
                return new Step { WaitFor = Id(words[1]) << 8 | Id(words[2]) };
            }
            if (words.Length < 2)
            {
                throw new FormatException("expected 'SID PID [TYPE:VALUE ...]', 'wait MS' or 'wait-for SID PID'");
            }
            byte sid = Id(words[0]);
            byte pid = Id(words[1]);
            var fields = new List<Action<NetPacket>>();
            for (int i = 2; i < words.Length; i++)
            {
                fields.Add(Field(words[i]));
            }
            return new Step
            {
                Packet = () =>
                {
                    var pack = new NetPacket();
                    pack.Reset(sid, pid, 0);
                    fields.ForEach(write => write(pack));
                    pack.Packet(null);
                    return pack;
                }
            };
        }

        static byte Id(string word)
        {
            return byte.Parse(word, CultureInfo.InvariantCulture);
        }

        static Action<NetPacket> Field(string word)
        {
            int colon = word.IndexOf(':');
            if (colon < 0)
            {
                throw new FormatException("field '" + word + "' is not TYPE:VALUE");
            }
            string v = word.Substring(colon + 1);
            IFormatProvider c = CultureInfo.InvariantCulture;
            switch (word.Substring(0, colon))
            {
                case "bool": { bool x = v == "1" || bool.Parse(v == "0" ? "false" : v); return p => p.WriteBool(x); }
                case "char": { sbyte x = sbyte.Parse(v, c); return p => p.WriteSByte(x); }
                case "uchar": { byte x = byte.Parse(v, c); return p => p.WriteByte(x); }
                case "short": { short x = short.Parse(v, c); return p => p.WriteShort(x); }
                case "ushort": { ushort x = ushort.Parse(v, c); return p => p.WriteUShort(x); }
                case "int": { int x = int.Parse(v, c); return p => p.WriteInt(x); }
                case "uint": { uint x = uint.Parse(v, c); return p => p.WriteUInt(x); }
                case "int64": { long x = long.Parse(v, c); return p => p.WriteInt64(x); }
                case "uint64": { ulong x = ulong.Parse(v, c); return p => p.WriteUInt64(x); }
                case "float": { float x = float.Parse(v, c); return p => p.WriteFloat(x); }
                case "string": return p => p.WriteString(v);
                default: throw new FormatException("unknown type in '" + word + "'");
            }
        }
    }
}
