/*
 * Owns one NetTCP connection, forwards its events to static handlers and dispatches received
 * packets from OnUpdate. Connect builds a fresh NetTCP wired to this object's callbacks. Packets
 * parsed on socket threads land in pool queue 0, and _UpdateNet pulls them out and passes each to
 * OnRecvPacketHandler within a per-frame time budget. When FakeLatencyUP or FakeLatencyDown is
 * positive, sends and dispatches are released one packet per interval instead.
 */
#region  Using
namespace NetWorkUnit
{
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using UnityCommon;
using UnityEngine;

#endregion
public class NetWorkService : ILoopAble
{
    public delegate void NetEventDelegate(NetWorkService tcp);
    public delegate void NetErrorEventDelegate(NetWorkService tcp, NetErrorEvent error);
    public bool LogRecv = false;

  /// <summary>
  /// These are static and shared by every service; they are invoked without null checks, so they
  /// must be assigned before a connection reports.
  /// </summary>
  public static NetWorkService.NetEventDelegate s_OnConnected;
	public static NetWorkService.NetEventDelegate s_OnCommunicated;
	public static NetWorkService.NetErrorEventDelegate s_OnSocketError;

    /// <summary>
    /// Simulated latency in seconds, compared against Time.time; 0 turns it off.
    /// </summary>
    public static float FakeLatencyUP = 0f;
    private float LastFakeLatencySended = 0f;
    public static float FakeLatencyDown = 0f;
    private float LastFakeLatencyRecv = 0f;
    public static float OnlineCheckInterval = 60f;
    public static float OnlineCheckMaxTime = 60f;

    public float OnlineCheckDeltaTime;
    /// <summary>
    /// Time.time of the last dispatched packet.
    /// </summary>
    public float LastRecvTime;

	/// <summary>
	/// Shared receive handler; it can set the ref flag to end this frame's dispatch loop.
	/// </summary>
	public static NetWorkService.SysHandle OnRecvPacketHandler; 

	public uint ID;
	private NetTCP _mTcpService;

	public int PackSeries{get;set;}

	private readonly long _maxBroadcastTime = 66;

	public string IPAddress
	{
		get
		{
			if (_mTcpService == null)
			{
				return String.Empty;
			}
			return _mTcpService.Address;
		}
	}

	public int Port
	{
		get
		{
			if (_mTcpService == null)
			{
				return 0;
			}
			return _mTcpService.Port;
		}
	}

	public long MaxBroadcastTime
	{
		get{ return _maxBroadcastTime;}
	}

	private NetWorkService()
	{
		PackSeries = 0;
	}
	public NetWorkService(uint id)
	{
		PackSeries = 0;
		ID = id;
	}

	/// <summary>
	/// 重建连接
	/// </summary>
	public void Connect(string address, int port)
	{
		// Any previous connection is closed first, which also triggers the pool's OnDisconnect.
		// The callbacks are wired before NetTCP.Connect because a failed start reports through
		// them synchronously.
		if (_mTcpService != null)
		{
			_mTcpService.Disconnect();
			_mTcpService = null;
		}
		
		_mTcpService = new NetTCP();
		_mTcpService.ID = ID;
		_mTcpService.OnConnectedCallback = OnConnected;
		_mTcpService.OnCommunicatedCallback = OnCommunicated;
		_mTcpService.OnErrorCallback = OnSocketError;
		_mTcpService.OnDisconnectCallback = OnDisconnect;
        _mTcpService.RecycleNetPacketHandler = RecycleNetPacket;
        _mTcpService.Connect(address, port);
    }

	void OnSocketError(NetRet ret, SocketError code, string msg, uint ID)
	{
		s_OnSocketError(this, new NetErrorEvent(ret, code, msg));
	}

	void OnConnected(uint ID)
	{
		s_OnConnected(this);
	}

	void OnCommunicated(uint ID)
	{
		s_OnCommunicated(this);
	}

	void OnDisconnect()
	{
		Singleton<NetPoolManager>.Instance().OnDisconnect();
	}

	void RecycleNetPacket(NetPacket packet)
	{
		Singleton<NetPoolManager>.Instance().RecycleNetPacket(packet);
	}
	
	
    /// <summary>
    /// 断开连接
    /// </summary>
    public void Disconnect()
    {
        if(_mTcpService == null)
        {
            return;
        }
        _mTcpService.Disconnect();
        _mTcpService = null;
    }

	public delegate void SysHandle(NetWorkService which, Byte sid, Byte fid, NetPacket packet, ref bool IsExpensivePacket);

	Queue<NetPacket> mSendQueue = new Queue<NetPacket>();
    /// <summary>
    /// 发送数据
    /// </summary>
    public void SendPacket(NetPacket packet)
	{
		// With upload latency on, the packet waits in mSendQueue for SendPacketLantency. Otherwise
		// it is sent at once, and it is dropped if there is no connection or the link is not yet
		// in NS_COMMU.
		if (FakeLatencyUP > 0f)
		{
			mSendQueue.Enqueue(packet);
			return;
		}
		if (_mTcpService != null)
		{
			_mTcpService.SendToSrv(packet);
		}
	}

	public NetPacket CreatePacket(byte sysId, byte msgId)
	{
		// Pre-increment, so the first packet created gets series 1.
		return Singleton<NetPoolManager>.Instance().GetNetPacket(sysId, msgId, ++PackSeries);
	}
    void _UpdateNet()
	{
	
		if(FakeLatencyUP > 0f)
		{
			SendPacketLantency();
		}
		// Download latency replaces the normal loop, so at most one packet is dispatched per
		// interval.
		if ( FakeLatencyDown > 0f)
		{
			BroadcastPacketLoopLantency();
			return;
		}
        BroadcastPacketLoop();

    }
	void SendPacketLantency()
	{
		// Sends at most one queued packet per FakeLatencyUP seconds.
		if(FakeLatencyUP > 0f && mSendQueue.Count > 0)
		{
			if(Time.time - LastFakeLatencySended < FakeLatencyUP)
			{
				return;
			}
			LastFakeLatencySended = Time.time;
			NetPacket packet = mSendQueue.Dequeue();
			_mTcpService.SendToSrv(packet);
		}
	}

	class PacketReport
	{
		public byte sid;
		public byte pid;
		public int size;
		public float timestamp;
		public bool flag;
		public decimal ticks;
	}
	
	
	public static int MAX_BYTE_PER_UPDATE = 512;
	
	public static int MAX_TIME_SLICE = 30; // 毫秒
	
	public bool mIsExpensivePacket = false;
	void BroadcastPacketLoop()
	{
		int timeSlice = 0;
		// Dispatches until the queue is empty, a packet is flagged expensive, or the summed
		// handler time reaches MAX_TIME_SLICE ms. Each packet adds its elapsed ms from before the
		// dequeue to after dispatch; packets taking 12, 10 and 9 ms sum to 31 and end the loop
		// after the third.
		while ( timeSlice < MAX_TIME_SLICE)
		{
			int start = Environment.TickCount;//初始化为当前启动后的毫秒数
			NetPacket packet = Singleton<NetPoolManager>.Instance().GetRecvPacket(0);
			if (packet == null)
			{
				break;
			}
			mIsExpensivePacket = false;
			BroadcastPacket(packet, ref mIsExpensivePacket);
			if(mIsExpensivePacket)
	        { 
	           	break;
	        }
	        else
	        {
				timeSlice += Environment.TickCount - start;
	        }
		}
	}
	
	/// <summary>
	/// A handler exception is logged and treated as expensive, so dispatch stops for this frame.
	/// The packet is recycled right after the handler returns, so handlers must not keep it.
	/// </summary>
	bool BroadcastPacket(NetPacket packet, ref bool isExpensivePacket)
	{
		Byte sysId = packet.SysId;
		Byte msgId = packet.MsgId;
		try
		{
			LastRecvTime = Time.time;
			if (OnRecvPacketHandler != null)
			{
				OnRecvPacketHandler(this, sysId, msgId, packet, ref isExpensivePacket);
			}
		}
		catch (Exception ex)
		{
			UnityEngine.Debug.LogException(ex);
			isExpensivePacket = true;
		}
		Singleton<NetPoolManager>.Instance().RecycleNetPacket(packet);
		return true;
	}

	void BroadcastPacketLoopLantency()
	{
		if(Time.time - LastFakeLatencyRecv < FakeLatencyDown)
		{
			return;
		}
		LastFakeLatencyRecv = Time.time;
		NetPacket packet = Singleton<NetPoolManager>.Instance().GetRecvPacket(0);
		if (packet == null)
		{
			return;
		}
		mIsExpensivePacket = false;
        BroadcastPacket(packet, ref mIsExpensivePacket);
	}
	
    private void CheckReconnect()
	{
		
	}
	
	private void ReConnect()
	{

	}
	
    public void OnStart()
    {

	}
   
    public void OnUpdate()
    {
        _UpdateNet();
    }

    public void OnLateUpdate()
    {

    }

    public void OnFixedUpdate()
    {

    }

    /// <summary>
    /// Closing the connection here also fires the pool's OnDisconnect.
    /// </summary>
    public void OnDestroy()
    {
        Disconnect();
    }
}
}
