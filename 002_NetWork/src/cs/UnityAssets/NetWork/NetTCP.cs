/*
 * Runs one TCP client connection to a server. It opens the socket asynchronously, performs a salt
 * handshake, then splits the received byte stream into framed packets and hands them to the shared
 * packet pool. Control passes Connect → ConnectionCallback → SetSafe → Receive. Each ReceiveBody
 * either consumes the peer salt (state NS_ENCRYACK) or parses packets (state NS_COMMU), then posts
 * the next receive. Bytes of an incomplete packet stay at the front of _mRecvBuff, and
 * _mNextOffset records where the next receive writes. Sends go out in NS_COMMU, synchronously or
 * via BeginSend, and socket failures call Disconnect, which resets the state to NS_NONE and fires
 * the disconnect and error callbacks.
 */
namespace NetWorkUnit
{
    using System;
    using System.Net;
    using System.Net.Sockets;
    using UnityCommon;

    public class NetTCP
    {
        /// <summary>
        /// Starting capacity of each receive buffer, 262144 bytes. It is static, and ProcessNetMsg
        /// doubles it when the buffer fills, so the larger size also applies to every NetTCP
        /// constructed afterwards.
        /// </summary>
        private static int MAX_RECV_BUFF = 1024 * 256; // 最大接收长度为256K
        /// <summary>
        /// Timeouts in milliseconds, set on each new socket: 300000 (5 minutes) for receive and
        /// 1000 (1 second) for send.
        /// </summary>
        private static readonly int s_RECV_TIMEOUT = 5 * 60 * 1000;
        private static readonly int s_SEND_TIMEOUT = 1 * 1000;

        /// <summary>
        /// These counters are static, so they sum traffic over all NetTCP instances.
        /// </summary>
        public static int S_DOWNLOADED = 0;//已接收的字节量
        public static int S_UPLOADED = 0;//已发送的字节量
        public static uint S_LATENCY = 0;

        public uint ID;

        /// <summary>
        /// Local salt sent during the handshake; SetSafe sets it from the current time and
        /// SendKeyCrc combines it with the peer's salt.
        /// </summary>
        private int _mSalt = 0;

        /// <summary>
        /// Handshake progress runs NS_CONNECT, NS_ENCRYREQ, NS_ENCRYACK, then NS_COMMU once the key
        /// CRC is sent; Disconnect resets it to NS_NONE, which also stops packet parsing.
        /// </summary>
        private NetStatus _mState;

        //接收
        private int _mNextOffset = 0;
        /// <summary>
        /// Bytes [0, _mNextOffset) hold a partial packet kept from the previous read, and new data
        /// is written after them.
        /// </summary>
        private byte[] _mRecvBuff;
        /// <summary>
        /// _mConnLocker guards socket creation and closing, _mRecvLocker serializes posting
        /// receives with parsing the buffer, and _mSendLocker serializes BeginSend calls.
        /// </summary>
        private readonly object _mConnLocker = new object();
        private readonly object _mRecvLocker = new object();
        private readonly object _mSendLocker = new object();

        public delegate void OnConnected(uint id);
        public delegate void OnCommunicated(uint id);
        public delegate void OnDisconnect();
        public delegate void OnError(NetRet ret, SocketError errorcode, string errormsg, uint id);

        public OnConnected OnConnectedCallback { get; set; }
        public OnCommunicated OnCommunicatedCallback { get; set; }
        public OnDisconnect OnDisconnectCallback { get; set; }
        public delegate void RecycleNetPacketDelegate(NetPacket packet);
        public RecycleNetPacketDelegate RecycleNetPacketHandler { get; set; }
        public OnError OnErrorCallback { get; set; }
        public string Address { get; private set; }
        public int Port { get; private set; }
        public Encrypt Encoder { get; private set; }

        public NetTCP()
        {
            Socket = null;
            _mRecvBuff = new byte[MAX_RECV_BUFF];
            Encoder = new Encrypt();
        }

        public Socket Socket { get; private set; }

        ~NetTCP()
        {
            if (Socket != null)
            {
                Socket.Close();
                Socket = null;
            }
        }
        /// <summary>
        /// Invokes OnErrorCallback without a null check, so it must be assigned before Connect; the
        /// failure paths below report through here.
        /// </summary>
        public void SetError(NetRet ret, SocketError code, string msg, uint id)
        {
            OnErrorCallback(ret, code, msg, id);
        }
        /// <summary>
        /// Returns true as soon as the connect is started, or at once if already connected; the
        /// outcome arrives later through ConnectionCallback. IPAddress.Parse accepts only a numeric
        /// address, so a host name throws and lands in the catch, which disconnects, reports
        /// NS_RET_CONNECT_BEGIN_ERROR and returns false.
        /// </summary>
        public bool Connect(string address, int remotePort)
        {
            if (Socket != null && Socket.Connected)
            {
                return true;
            }
            try
            {
                lock (_mConnLocker)
                {
                    Address = address;
                    Port = remotePort;
                    _mNextOffset = 0;
                    var ip = IPAddress.Parse(address);
                    var remoteEndPoint = new IPEndPoint(ip, remotePort);
                    Socket = new Socket(remoteEndPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
                    Socket.SendTimeout = s_SEND_TIMEOUT;
                    Socket.ReceiveTimeout = s_RECV_TIMEOUT;
					Socket.NoDelay = true;
                    // The socket itself is the async state, so the callback can tell whether it
                    // still belongs to the current connection.
                    Socket.BeginConnect(remoteEndPoint, ConnectionCallback, Socket);
                }
            }
            catch (Exception ex)
            {
                Disconnect();
                SetError(NetRet.NS_RET_CONNECT_BEGIN_ERROR, (SocketError)(-1), ex.Message, ID);
                return false;
            }
            return true;
        }

        private void ConnectionCallback(IAsyncResult ar)
        {
            try
            {
                if (Socket == null)
                {
                    return;
                }
                Socket socket = (Socket) ar.AsyncState;
                // A callback from a socket that a later Connect replaced, or that Disconnect
                // cleared, is ignored.
                if (socket != Socket)
                {
                    return;
                }

                _mState = NetStatus.NS_CONNECT; // socket did connect.
                socket.EndConnect(ar);

                if (OnConnectedCallback != null)
                {
                    OnConnectedCallback(ID);
                }

                // SetSafe sends synchronously on this callback thread, so the first receive is
                // posted only after the header and local salt have been sent.
                _mState = NetStatus.NS_ENCRYREQ; // wait for send salt
                if (_mState == NetStatus.NS_ENCRYREQ)
                {
                    SetSafe();
                }

                Receive();
            }
            catch (System.Exception ex)
            {
                // Exceptions that are not SocketException are reported with code -1.
                SocketError code = (SocketError)(-1);
                if (ex.GetType() == typeof(SocketException))
                {
                    code = ((SocketException)ex).SocketErrorCode;
                }
                Disconnect();
                SetError(NetRet.NS_RET_CONNECT_END_ERROR, code, ex.Message, ID);
            }
        }

        /*summary
            1,发送 tgw_l7_forward Host头
            2,发送 4 bytes salt时间
            3,收到对方salt后计算key
            4,发送 2 bytes crc结果
        */
        private void SetSafe()
        {
			// Sends, in order, a plain-text forward header naming the target host and port, then
			// the 4-byte local salt, then waits in NS_ENCRYACK for the peer's salt. The array is
			// sized by character count, which equals the UTF-8 byte count for the ASCII this
			// string holds.
			string pszCon = string.Format("tgw_l7_forward\r\nHost:{0}:{1}\r\n\r\n",
                Address, Port);
			byte[] bts_ = new byte[pszCon.Length];
			System.Text.Encoding.UTF8.GetBytes(pszCon, 0, pszCon.Length, bts_,0);
			DOSendSync(bts_, bts_.Length);

            // The salt is a time value from Utils.ConvertDateTimeInt, sent in machine byte order
            // by BitConverter.
            _mSalt = Utils.ConvertDateTimeInt(System.DateTime.Now);
            byte[] bytesSalt = BitConverter.GetBytes(_mSalt);
            DOSendSync(bytesSalt, bytesSalt.Length);
            _mState = NetStatus.NS_ENCRYACK;
        }

        /// <summary>
        /// 从服务器接收数据
        /// </summary>
        public void Receive()
        {
            if (Socket == null)
            {
                return;
            }

            // Reads into the free space after any kept partial packet: with _mNextOffset 10 and a
            // 262144-byte buffer, the read starts at index 10 for up to 262134 bytes.
            int offs = _mNextOffset;
            int count = MAX_RECV_BUFF - _mNextOffset;
            lock (_mRecvLocker) // we do not want socket to receive data when a message processing is going on
            {
                Socket.BeginReceive(_mRecvBuff, offs, count, SocketFlags.None, ReceiveBody, Socket);
            }
        }

        /// <summary>
        /// Completes one read and routes it by state. A zero-byte read means the peer closed, which
        /// disconnects and reports NS_RET_RECV_REMOTE_CLOSE. Only SocketException is caught here.
        /// </summary>
        private void ReceiveBody(IAsyncResult ar)
        {
            try
            {
                if (Socket == null || !Socket.Connected)
                {
                    return;
                }
                Socket socket = (Socket) ar.AsyncState;
                if (socket != Socket)
                {
                    return;
                }
                int size = socket.EndReceive(ar);
                if (size < 1)
                {
                    Disconnect();
                    SetError(NetRet.NS_RET_RECV_REMOTE_CLOSE, (SocketError)(-1), "closed", ID);
                    return;
                }

                S_DOWNLOADED += size;//统计接收字节数
                if (_mState == NetStatus.NS_ENCRYACK)
                {
                    int readSoFar = 0;
                    lock (_mRecvLocker)
                    {
                        // Only the first 4 bytes are taken as the salt; anything more in this
                        // chunk is only reported by the warning, and since RecvSalt sets
                        // _mNextOffset to 0, the next read writes from the start.
                        readSoFar = RecvSalt(_mRecvBuff, size);
                    }
                     if (readSoFar != size)
                     {
                         UnityEngine.Debug.LogWarning(string.Format("something after salt{0}", size));
                     }
                }
                else if (_mState == NetStatus.NS_COMMU)
                {
                    // Passes the total valid length, which is the kept bytes plus the new ones.
                    ProcessNetMsg(_mNextOffset + size);
                }
                // One receive is outstanding at a time; the next is posted only after this chunk
                // is handled.
                Receive();
            }
            catch (SocketException e)
            {
                SocketError code = e.SocketErrorCode;
                Disconnect();
                UnityEngine.Debug.LogWarning(string.Format("Recv Error:{0}", e.Message));
                SetError(NetRet.NS_RET_RECV_END_ERROR, code, e.Message, ID);
            }
        }

        /// <summary>
        /// Parses the buffer under the receive lock and stores how many leftover bytes stay at its
        /// front. If those bytes leave no free space, the capacity doubles (for example 262144 to
        /// 524288) and they are copied into the new buffer before the next read.
        /// </summary>
        private void ProcessNetMsg(int readSize)
        {
            lock (_mRecvLocker)
            {
                // Skipped if Disconnect ran after the read completed.
                if (_mState != NetStatus.NS_NONE) // connect is broken while processing message
                {
                    _mNextOffset = ProcessNetMsg(ref _mRecvBuff, readSize, Encoder);
                    int leftSpace = MAX_RECV_BUFF - _mNextOffset;
                    if (leftSpace <= 0)
                    {
                        MAX_RECV_BUFF <<= 1;
                        var newBuff = new byte[MAX_RECV_BUFF];
                        Array.Copy(_mRecvBuff, newBuff, _mNextOffset);
                        _mRecvBuff = newBuff;
                        leftSpace = MAX_RECV_BUFF - _mNextOffset;
                        UnityEngine.Debug.LogWarningFormat("RecvBuff is full enlarging recv buff to {0}", MAX_RECV_BUFF);
                    }
                }
            }
        }

        /// <summary>
        /// 接收Salt
        /// </summary>
        /// <param name="buf">数据缓冲区</param>
        /// <param name="size">数据大小</param>
        private int RecvSalt(byte[] buf, int size)
        {
            // Needs at least 4 bytes; with fewer it returns 0 and the state stays NS_ENCRYACK.
            // Returns the number of bytes consumed.
            if (_mState == NetStatus.NS_ENCRYACK && size >= 4)
            {
                // The peer's salt, read in machine byte order.
                int salt = BitConverter.ToInt32(buf, 0);
                SendKeyCrc(salt);
                _mNextOffset = 0;
                if (OnCommunicatedCallback != null)
                {
                    OnCommunicatedCallback(ID);
                }
                _mState = NetStatus.NS_COMMU;
                return 4;
            }
            return 0;
        }
				
		/// <summary>
		/// The peer's salt goes to SetSelfSalt and the local one to SetTargetSalt. The low 16 bits
		/// of the resulting key CRC are then sent as 2 bytes, and the state moves to NS_COMMU.
		/// </summary>
		public void SendKeyCrc(int salt)
		{
			Encoder.SetSelfSalt(salt);
			Encoder.SetTargetSalt(_mSalt);

			// encryption key success
			UInt16 nKeyCrc = (UInt16)Encoder.GetKeyCRC();
			byte[] crcBts = BitConverter.GetBytes(nKeyCrc);
			DOSendSync(crcBts, crcBts.Length);
			_mState = NetStatus.NS_COMMU;
		}

        /// <summary>
        /// 向服务器发送数据
        /// </summary>
        public bool SendToSrv(NetPacket pack)
        {
            return SendSync(pack);
        }

        /// <summary>
        /// Refused with a log and false outside NS_COMMU. Packet(Encoder) runs before GetData and
        /// PackageLength are read because it prepares the bytes that are sent; DOSendSync then
        /// recycles the packet.
        /// </summary>
        protected bool SendSync(NetPacket pack)
        {
            if (_mState != NetStatus.NS_COMMU)
            {
                UnityEngine.Debug.LogErrorFormat("NetTCP not ready NetPacket {0} {1} skip", pack.SysId, pack.MsgId);
                return false;
            }

            pack.Packet(Encoder);
            DOSendSync(pack.GetData(), pack.PackageLength, pack);
            return true;
        }

       protected bool SendAsync(NetPacket pack)
        {
            if (_mState != NetStatus.NS_COMMU)
            {
                UnityEngine.Debug.LogErrorFormat("NetTCP not ready NetPacket {0} {1} skip", pack.SysId, pack.MsgId);
                return false;
            }

            pack.Packet(Encoder);
            DOSendAsync(pack, pack.PackageLength);
			return true;
		}
		
		/// <summary>
		/// Raw-byte variant: it wraps the bytes in a pooled packet and sends them without the
		/// NS_COMMU check.
		/// </summary>
		protected bool SendAsync(byte[] bts, int size)
		{
			NetPacket pPacket = Singleton<NetPoolManager>.Instance().GetNetPacket();
			pPacket.SetBuffer(bts, 0, size);
			DOSendAsync(pPacket, pPacket.ByteLength);
			return true;
        }

        /// <summary>
        /// Blocking send, limited by the 1-second send timeout; it returns without sending when not
        /// connected. A failure disconnects and reports NS_RET_SEND_BEGIN_ERROR. A given packet
        /// goes back to the pool after the send attempt, whether it succeeds or throws.
        /// </summary>
        public void DOSendSync(byte[] bts, int size, NetPacket pack = null)
        {
            if (Socket == null || !Socket.Connected)
            {
                return;
            }
			
            try
            {
                int bytesSent = Socket.Send(bts, 0, size, SocketFlags.None);//发送数据
                S_UPLOADED += bytesSent; //统计发送字节数
            }
            catch (SocketException e)
            {
                Disconnect();
                UnityEngine.Debug.LogWarning("Send Error:" + e.Message);
                SetError(NetRet.NS_RET_SEND_BEGIN_ERROR, (SocketError)0, e.Message, ID);
            }
            finally
            {
                if (pack != null)
                {
                    Singleton<NetPoolManager>.Instance().RecycleNetPacket(pack);
                }
            }
        }

        public class NetPacketStream : NetworkStream
        {
            private NetPacket _netPacket;

            public NetPacketStream(Socket socket, NetPacket packet)
                : base(socket)
            {
                _netPacket = packet;
            }
        }
        /// <summary>
        /// Records the current socket on the packet so SendCallback can drop a completion from an
        /// older socket; BeginSend is issued under _mSendLocker.
        /// </summary>
        protected void DOSendAsync(NetPacket pack, int length)
        {
            lock (_mSendLocker)
            {
                if (Socket == null || !Socket.Connected)
                {
                    return;
                }
                try
                {
                    pack.socket = Socket;
                    Socket.BeginSend(pack.GetData(), offset: 0, size: length, socketFlags: SocketFlags.None, callback: SendCallback, state: pack);
                }
                catch (System.Exception e)
                {
                    Disconnect();
                    UnityEngine.Debug.LogWarning("Send Error:" + e.Message);
                    SetError(NetRet.NS_RET_SEND_BEGIN_ERROR, (SocketError)0, e.Message, ID); 
                }
            }
    	}

        /// <summary>
        /// Counts the sent bytes, and in the finally block hands the packet to
        /// RecycleNetPacketHandler on every path, including the early returns, so that handler must
        /// be assigned.
        /// </summary>
        private void SendCallback(IAsyncResult ar)
        {
            NetPacket pack = (NetPacket)ar.AsyncState;
            try
            {
                if (Socket == null || !Socket.Connected)
                {
                    return;
                }
                if (pack.socket != Socket)
                {
                    return;
                }

                SocketError err = SocketError.Success;
                int size = pack.socket.EndSend(ar, out err);
                S_UPLOADED += size;//统计发送字节数
            }
            catch (SocketException e)
            {
                Disconnect();
                UnityEngine.Debug.LogWarning("SendCallback Error:" + e.Message);
                SetError(NetRet.NS_RET_SEND_END_ERROR, e.SocketErrorCode, e.Message, ID);
            }
            finally
            {
                pack.socket = null;
                if (pack != null)
                {
                    RecycleNetPacketHandler(pack);
                }
            }
        }

        /// <summary>
        /// The state goes to NS_NONE first, so a parse loop on another thread stops at its next
        /// check. The finally block runs even on the early return, so every call, including a
        /// repeat call with no socket, resets _mNextOffset and invokes OnDisconnectCallback, which
        /// has no null check.
        /// </summary>
        public void Disconnect()
        {
            _mState = NetStatus.NS_NONE;
            try
            {
                lock (_mConnLocker)
                {
                    if (Socket == null)
                    {
                        return;
                    }
                    if (Socket.Connected)
                    {
                        Socket.Shutdown(SocketShutdown.Both);
                    }
                    Socket.Close();
                }
            }
            catch (System.Exception e)
            {
				UnityEngine.Debug.LogException(e);
            }
            finally
            {
                _mNextOffset = 0;
                Socket = null;
                OnDisconnectCallback();
            }
        }

        public bool Status
        {
            // True only while a socket exists and reports itself connected.
            get { return Socket != null && Socket.Connected; }
        }


        /// <summary>
        /// Matches the signature of the public ProcessNetMsg below.
        /// </summary>
        public delegate int ProcessNetMsgDelegate(ref byte[] buff, int buff_size, Encrypt encrypt);
        /// <summary>
        /// eReadNext means one frame was read, eNeedMergePackage means a partial frame must be kept
        /// for the next read, eError means no tag was found, and eOK means all bytes were consumed.
        /// </summary>
        public enum ReadNetPackCode
        {
            eOK = 0,
            eReadNext = 1,
            eNeedMergePackage = 2,//需要从recvBuff中将剩余不足的字节Copy到
            eError = 3,
        };


        /// <summary>
        /// Ids and length of the last decoded packet, kept for the no-header error log.
        /// </summary>
        public static int last_sid = 0;
        public static int last_pid = 0;
        public static int last_size = 0;
        /// <summary>
        /// Reads at most one frame from startIndex and advances startIndex. A frame starts with the
        /// 16-bit tag 0xCCEE and has a 12-byte header whose 16-bit value at offset 4 is the body
        /// length, so its total length is body length + 12. For example, a tag at index 10 with
        /// body length 20 gives a 32-byte frame that needs buff_size ≥ 42 and leaves startIndex at
        /// 42.
        /// </summary>
        public ReadNetPackCode ReadNetPack(byte[] buff, int buff_size, ref int startIndex, ref int remainIndex, Encrypt encrypt)
        {
            // This is the last index with two bytes left for a 16-bit read; when startIndex is
            // there, that single byte is kept as the remainder.
            int check_size = buff_size - 1;
            if (startIndex == check_size)//当两个buff合并后
            {
                remainIndex = startIndex;
                startIndex = buff_size;
                return ReadNetPackCode.eNeedMergePackage;
            }
            remainIndex = 0;
            bool b_found_header = false;
            int cur_head_pos = 0;
            // Bytes before the tag are skipped.
            for (int i = startIndex; i < check_size; ++i)
            {
                ushort tag = System.BitConverter.ToUInt16(buff, i);
                if (tag == 0xCCEE)
                {
                    cur_head_pos = i;
                    b_found_header = true;
                    break;
                }
            }
            if (b_found_header == false)
            {
                UnityEngine.Debug.LogErrorFormat("NetPacket no header TAG_VALUE found skip [{0}] bytes last_sid={1} last_pid={2} last_size={3} startIndex={4}",
                                        buff_size, last_sid, last_pid, last_size, startIndex);
                // With no tag, the caller drops every byte in the buffer.
                startIndex = buff_size;
                return ReadNetPackCode.eError;
            }
            // For an incomplete header or body, remainIndex marks the frame start so the caller
            // keeps the bytes from there on.
            int pack_size_left = buff_size - cur_head_pos;
            if (pack_size_left < 12)
            {//不足包头12个字节
                remainIndex = cur_head_pos;
                startIndex = buff_size;
                return ReadNetPackCode.eNeedMergePackage;
            }
            ushort body_len = System.BitConverter.ToUInt16(buff, cur_head_pos + 4);
            int pack_len = body_len + 12;
            if (pack_len > pack_size_left)
            {//不足一个完整的包
                remainIndex = cur_head_pos;
                startIndex = buff_size;
                return ReadNetPackCode.eNeedMergePackage;
            }
            NetWorkUnit.NetPoolManager poolManager = Singleton<NetPoolManager>.Instance();
            NetPacket pack = poolManager.GetNetPacket();
            pack.UnPacket(buff, cur_head_pos, pack_len, body_len);
            last_sid = pack.SysId;
            last_pid = pack.MsgId;
            last_size = pack_len;
            // Queue 0 of the pool, which NetWorkService drains.
            poolManager.AddRecvPacket(pack, 0);
            startIndex = cur_head_pos + pack_len;
            return ReadNetPackCode.eReadNext;
        }
        /// <summary>
        /// Calls ReadNetPack until a frame is incomplete, no tag is found or the bytes run out,
        /// then returns how many bytes remain at the front of buff for the next read. On eOK or
        /// eError, the whole buffer is cleared and 0 is returned.
        /// </summary>
        public int ProcessNetMsg(ref byte[] buff, int buff_size, Encrypt encrypt)
        {
            if (_mState == NetStatus.NS_NONE)
            {
                return 0;
            }
            int startIndex = 0;
            int remainIndex = 0;
            ReadNetPackCode code = ReadNetPackCode.eOK;
            while (buff_size > 0)
            {
                if (_mState == NetStatus.NS_NONE)
                {
                    return 0;
                }
                ReadNetPackCode in_code = ReadNetPack(buff, buff_size, ref startIndex, ref remainIndex, encrypt);
                if (in_code != ReadNetPackCode.eReadNext)
                {
                    code =in_code;
                    break;
                }
                if (startIndex >= buff_size)
                {
                    code = ReadNetPackCode.eOK;
                    break;
                }
            }
            if (code == ReadNetPackCode.eNeedMergePackage)//需要从recvBuff中将剩余不足的字节Copy到
            {
                // Example: with buff_size 100 and a partial frame at 90, bytes 90–99 move to 0–9,
                // the rest is cleared and 10 is returned. When the partial frame already starts at
                // 0, nothing moves and all buff_size bytes are kept.
                if (remainIndex > 0)
                {
					int copyIndex = 0;
					for(int i = remainIndex; i < buff_size;++i)
					{
						buff[copyIndex++] = buff[i];
					}
					Array.Clear(buff, copyIndex, buff.Length - copyIndex);
                    return copyIndex;
                }
                return buff_size;
            }
            else
            {
				Array.Clear(buff, 0, buff.Length);
                return 0;
            }
        }
    }
}
