/*
 * Owns the client's connection to the server and routes incoming packets to handlers. Initialize
 * points the network service's static connect, communicate and error callbacks at delayed
 * MsgDispatcher messages. Those messages come back through OnSocketConnect, OnSocketCommunicate
 * and OnSocketErrorEvent, which update SocketState and call whichever delegates were set.
 * OnSocketReceviePacket records the receive time for each packet, then Dispatch offers the packet
 * to the optional packet delegate before the 256 by 256 handler table filled by Register.
 * SetNetWorkService must run before CreatePacket, Connect, Disconnect or SendPacket, because all
 * of them call through mNetWorkService.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Common;
using GameCore;
using UnityEngine;


namespace NetWorkUnit
{
    public class NetworkManager : NetworkManagerBase
    {
        private static NetworkManager _mInstance;

        /// <summary>
        /// Created and initialized on first access. Initialize's own guard makes any later
        /// Initialize call a no-op.
        /// </summary>
        public static NetworkManager Instance
        {
            get
            {
                if (_mInstance == null)
                {
                    _mInstance = new NetworkManager();
                    _mInstance.Initialize();
                }
                return _mInstance;
            }
        }
    }

    public class ProtoclDesc
    {
        public string SystemName;
        public string FunctionName;
    }

    public class NetworkManagerBase
    {
        /// <summary>
        /// Moves from Disconnected to Connecting in Connect, then to Connected and Communication as
        /// those events arrive. Disconnect and every error event set it back to Disconnected.
        /// </summary>
        public enum eSocketHelperState
        {
            eDisconnected = 0,
            eConnecting,
            eConnected,
            eCommunication,
        }

        public class ProtocoLogger
        {
            public int sid;
            public bool expend;
            public string name;
            public LogGetter recvGetter;
            public LogGetter sendGetter;
            public LogSetter recvSetter;
            public LogSetter sendSetter;
        }

        public delegate void OnSocketReceviePacketHandler(NetPacket packet);
        public delegate void OnSocketErrorEventDelegate(string type, string code, string error);
        public delegate void OnSocketTimeoutDelegate(uint lastsend, uint timeout, float glastsend, float gtimeout);
        public delegate bool LogGetter();
        public delegate void LogSetter(bool v);
        /// <summary>
        /// Returning true marks the packet as consumed, and Dispatch then skips the table handler.
        /// The ref flag is passed through unchanged to the caller.
        /// </summary>
        public delegate bool OnSocketReceviePacketDelegate(int sysID, int funcID, NetPacket packet, ref bool IsExpensivePacket);
        public const string cDataPath = "config/protocol/protocols.json";
        protected System.Action onSocketConnectDelegate;
        protected System.Action onSocketCommunicateDelegate;
        protected OnSocketErrorEventDelegate onSocketErrorEventDelegate;
        protected OnSocketTimeoutDelegate onSocketTimeoutDelegate;
        protected OnSocketReceviePacketDelegate onSocketReceviePacketDelegate;

        /// <summary>
        /// Indexed by [sysID, funcID]. Both IDs are bytes in Dispatch and Register, so 256 covers
        /// every value and indexing cannot go out of range.
        /// </summary>
        protected OnSocketReceviePacketHandler[,] _mProtocolHandler =
            new OnSocketReceviePacketHandler[256, 256];


        protected ProtoclDesc[,] _mProtoclDesc =
            new ProtoclDesc[256, 256];

        /// <summary>
        /// Filled by LoadCSharpSetting by deserializing the JSON at cDataPath into nested int-keyed
        /// maps.
        /// </summary>
        protected Dictionary<int, Dictionary<int, int>> _mProtocolConfig;
        protected NetWorkService mNetWorkService;
        protected bool _mInited = false;


        public eSocketHelperState SocketState = eSocketHelperState.eDisconnected;
        public int ServerPort = 0;
        public bool LogRecv = false;
        /// <summary>
        /// Uses Time.realtimeSinceStartup, so it is unaffected by Time.timeScale.
        /// </summary>
        public float LastRecvTime = 0f;

        [LuaInterface.NoToLuaAttribute]
        public List<ProtocoLogger> m_protocoLoggers = new List<ProtocoLogger>();

        public string ServerIP = string.Empty;

        public NetworkManagerBase()
        {
        }

        /// <summary>
        /// Stores the one service used for every packet, connect and disconnect call, then has
        /// NetPoolManager allocate its receive queue.
        /// </summary>
        public void SetNetWorkService(NetWorkService s)
        {
            mNetWorkService = s;
            UnityCommon.Singleton<NetPoolManager>.Instance().AllocRecvQueue();
        }

        public NetWorkService GetNetWorkService(int index)
        {
            return mNetWorkService;
        }
        /// <summary>
        /// Example: a packet with sysID 0 and funcID 7 goes first to onSocketReceviePacketDelegate
        /// if one is set. If that returns false, or none is set, the handler stored by Register(0,
        /// 7, ...) runs. If no handler is stored, a warning is logged and the packet is not
        /// processed further.
        /// </summary>
        protected void Dispatch(byte sysID, byte funcID, NetPacket recvPacket, ref bool IsExpensivePacket)
        {
            bool flag = false;

            if (onSocketReceviePacketDelegate != null)
            {
                flag = onSocketReceviePacketDelegate(sysID, funcID, recvPacket, ref IsExpensivePacket);
            }

            if (flag)
            {
                return;
            }

            var phandle = _mProtocolHandler[sysID, funcID];

            if (phandle != null)
            {
                phandle(recvPacket);
            }
            else
            {
                Debug.LogWarning(string.Format("Unhandled Protocl sysID = {0} funcID = {1}", sysID, funcID));
            }
        }

        /// <summary>
        /// Runs when the delayed SOCKET_CONNECT message is delivered, not inside the socket
        /// callback. parms[0] must be a NetWorkService or the cast throws.
        /// </summary>
        private void OnSocketConnect(object[] parms)
        {
            SocketState = eSocketHelperState.eConnected;
            NetWorkService s = (NetWorkService)parms[0];

            Debug.Log("OnSocketConnect");

            if (onSocketConnectDelegate != null)
            {
                onSocketConnectDelegate();
            }
        }

        private void OnSocketCommunicate(object[] parms)
        {
            SocketState = eSocketHelperState.eCommunication;
            NetWorkService s = (NetWorkService)parms[0];

            Debug.Log("OnSocketCommunicate");

            if (onSocketCommunicateDelegate != null)
            {
                onSocketCommunicateDelegate();
            }
        }

        private void OnSocketReceviePacket(NetWorkService s, byte sysID, byte funcID, NetPacket recvPacket, ref bool IsExpensivePacket)
        {
            LastRecvTime = Time.realtimeSinceStartup;
            Dispatch(sysID, funcID, recvPacket, ref IsExpensivePacket);
        }

        /// <summary>
        /// Marks the socket disconnected whatever the payload. Only a two-item payload (service,
        /// NetErrorEvent) is turned into strings for the log and the error delegate; any other
        /// shape only logs an error.
        /// </summary>
        private void OnSocketErrorEvent(object[] parms)
        {
            SocketState = eSocketHelperState.eDisconnected;
            if (parms.Length == 2)
            {
                NetWorkService s = (NetWorkService)parms[0];
                NetErrorEvent netErrorEvt = (NetErrorEvent)parms[1];
                string type = netErrorEvt.m_errorType.ToString();
                string code = netErrorEvt.m_errorCode.ToString();
                string errstr = netErrorEvt.m_errorMsg;
                Debug.LogWarning(string.Format("OnSocketErrorEvent : {0},{1},{2}", type, code, errstr));
                if (onSocketErrorEventDelegate != null)
                {
                    onSocketErrorEventDelegate(type, code, errstr);
                }
            }
            else
            {
                Debug.LogError("OnSocketDisconnect fuck up");
            }
        }

        /// <summary>
        /// Unlike the other socket callbacks it is not hooked up in Initialize. It only forwards to
        /// the timeout delegate when one is set.
        /// </summary>
        public void OnSocketTimeout(uint lastsend, uint timeout, float glastsend, float gtimeout)
        {
            if (onSocketTimeoutDelegate != null)
            {
                onSocketTimeoutDelegate(lastsend, timeout, glastsend, gtimeout);
            }
        }

        /// <summary>
        /// Guarded by _mInited, so listeners and callbacks are registered once per manager. The
        /// static NetWorkService callbacks are assigned rather than added, so another manager's
        /// Initialize would replace these.
        /// </summary>
        public void Initialize()
        {
            if (_mInited)
            {
                return;
            }

            _mInited = true;
            MsgDispatcher.AddEventListener(GlobalEventType.SOCKET_ERROR_EVENT, OnSocketErrorEvent);
            MsgDispatcher.AddEventListener(GlobalEventType.SOCKET_CONNECT, OnSocketConnect);
            MsgDispatcher.AddEventListener(GlobalEventType.SOCKET_COMMUNICATE, OnSocketCommunicate);
            NetWorkService.OnRecvPacketHandler = OnSocketReceviePacket;
            // The socket callbacks only queue delayed messages; state changes and user delegates
            // run later, when MsgDispatcher delivers those messages.
            NetWorkService.s_OnCommunicated = (NetWorkService tcp) =>
            {
                MsgDispatcher.SendMessageDelay(GlobalEventType.SOCKET_COMMUNICATE, tcp);
            };
            NetWorkService.s_OnConnected = (NetWorkService tcp) =>
            {
                MsgDispatcher.SendMessageDelay(GlobalEventType.SOCKET_CONNECT, tcp);
            };
            NetWorkService.s_OnSocketError = (NetWorkService tcp, NetErrorEvent evt) =>
            {
                MsgDispatcher.SendMessageDelay(GlobalEventType.SOCKET_ERROR_EVENT, tcp, evt);
            };
        }

        public void SetOnSocketCommunicateDelegate(System.Action c1)
        {
            onSocketCommunicateDelegate = c1;
        }

        public void SetOnSocketErrorEventDelegate(OnSocketErrorEventDelegate c1)
        {
            onSocketErrorEventDelegate = c1;
        }

        [LuaInterface.NoToLuaAttribute]
        public void SetOnSocketReceviePacketDelegate(OnSocketReceviePacketDelegate c1)
        {
            onSocketReceviePacketDelegate = c1;
        }

        public void SetOnSocketTimeoutDelegate(OnSocketTimeoutDelegate c1)
        {
            onSocketTimeoutDelegate = c1;
        }
           
        /// <summary>
        /// Reads the fixed path cDataPath under the writable path; the file argument appears only
        /// in the log message. Empty text leaves _mProtocolConfig as it was. Read or parse errors
        /// are logged and then rethrown to the caller.
        /// </summary>
        public void LoadCSharpSetting(string file)
        {
            try
            {
                var text = ConfigData.DataLoader.ReadString(GamePath.WritablePath, cDataPath);
                if(text != string.Empty)
                {
                    _mProtocolConfig = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<int, Dictionary<int, int>>>(text);
                }
                else 
                {
                    Debug.Log("no protocel for csharp " + file);
                }
            }
            catch (Exception e1)
            {
                Debug.LogException(e1);
                throw;
            }
        }

        public NetPacket CreatePacket(byte sysId, byte msgId, int index = 0)
        {
            return mNetWorkService.CreatePacket(sysId, msgId);
        }

        /// <summary>
        /// Records the address and port and sets Connecting before starting. Connected is set only
        /// later, when the connect message arrives.
        /// </summary>
        public void Connect(string address, int port, int index = 0)
        {
           ServerIP = address;
           ServerPort = port;
           SocketState = eSocketHelperState.eConnecting;
           mNetWorkService.Connect(address, port);
        }

        public void DisconnectAll()
        {
            Disconnect();
        }

        /// <summary>
        /// Sets Disconnected immediately, before the service call rather than waiting for any
        /// event.
        /// </summary>
        public void Disconnect(int index = 0)
        {
            SocketState = eSocketHelperState.eDisconnected;
            mNetWorkService.Disconnect();
        }

        public void SendPacket(NetPacket packet, int index = 0)
        {
            // A null packet is dropped without any log.
            if (packet == null)
            {
                return;
            }

            mNetWorkService.SendPacket(packet);
        }
        [LuaInterface.NoToLuaAttribute]
        public void Register(byte sysID, byte funcID, OnSocketReceviePacketHandler handler)
        {
            var RegisteredDelegate = _mProtocolHandler[sysID, funcID];
            // ShouldProtocolHandleByCSharp returns true for every ID, so the handler is always
            // stored, replacing any earlier one for the same pair. The warning branch runs only
            // when that check returns false.
            if (!ShouldProtocolHandleByCSharp(sysID, funcID))
            {
                var desc = _mProtoclDesc[sysID, funcID];
                if(desc != null)
                {
                    Debug.LogWarningFormat("这个协议不应该由 C# 处理{0} {1} {2}", sysID, funcID, desc.SystemName, desc.FunctionName);
                }
                return;
            }
            _mProtocolHandler[sysID, funcID] = handler;
        }

        public bool ShouldProtocolHandleByCSharp(int sysID, int funcID)
        {
            return true;
        }
    }
}
