// Stand-in for the game's server (not available here): takes the client's handshake and sends every packet back.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using NetWorkUnit;
using UnityCommon;

namespace GameServer
{
    // GameServer <port>: listens on 127.0.0.1 (port 0 picks a free one and prints it), serves one
    // client at a time. Handshake as NetTCP does it: the tgw_l7_forward header, the client's salt,
    // our salt back, then the client's key CRC. Each packet that follows is decoded and sent back
    // with the same ids, series and body, framed by the game's own NetPacket.
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || !int.TryParse(args[0], out port) || port < 0 || port > 65535)
            {
                Console.Error.WriteLine("usage: GameServer <port>");
                return 2;
            }
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("GameServer listening on 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            while (true)
            {
                using (Socket client = listener.AcceptSocket())
                {
                    try
                    {
                        Serve(client);
                    }
                    catch (Exception e) when (e is IOException || e is SocketException)
                    {
                        Console.WriteLine("client gone: " + e.Message);
                    }
                }
            }
        }

        static void Serve(Socket client)
        {
            var stream = new NetworkStream(client);
            string header = ReadHeader(stream);
            if (header == null || !header.StartsWith("tgw_l7_forward"))
            {
                Console.WriteLine("bad header from " + client.RemoteEndPoint);
                return;
            }
            var word = new byte[4];
            stream.ReadExactly(word, 0, 4);
            int clientSalt = BitConverter.ToInt32(word, 0);
            int serverSalt = Environment.TickCount ^ Utils.GetTime();
            stream.Write(BitConverter.GetBytes(serverSalt), 0, 4);

            var encoder = new Encrypt();
            encoder.SetSelfSalt(serverSalt);
            encoder.SetTargetSalt(clientSalt);
            stream.ReadExactly(word, 0, 2);
            if (BitConverter.ToUInt16(word, 0) != (ushort)encoder.GetKeyCRC())
            {
                Console.WriteLine("key crc mismatch, closing");
                return;
            }
            Console.WriteLine("client " + client.RemoteEndPoint + " ready");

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
                int size = stream.Read(buff, used, buff.Length - used);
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
                    pack.Packet(null);
                    stream.Write(pack.GetData(), 0, pack.PackageLength);
                    Console.WriteLine("echo " + pack.SysId + " " + pack.MsgId + " (" + pack.BodyLength + " bytes)");
                    pool.RecycleNetPacket(pack);
                }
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
}
