/*
 * Recycles NetPacket objects through a free stack and holds one first-in-first-out receive queue
 * per connection index. Both are only touched under one lock, so the methods can be called from
 * several threads. A packet leaves the pool through GetNetPacket and passes through AddRecvPacket
 * and GetRecvPacket. It comes back through RecycleNetPacket or, if it was never dispatched,
 * through OnDisconnect.
 */
namespace NetWorkUnit
{
    using System.Collections.Generic;

    public class NetPoolManager
    {
        private readonly Stack<NetPacket> _mFree = new Stack<NetPacket>();
        private readonly List<Queue<NetPacket>> _mRecvQueues = new List<Queue<NetPacket>>();
        private readonly object _mLocker = new object();

        public NetPacket GetNetPacket()
        {
            NetPacket packet = null;
            lock (_mLocker)
            {
                if (_mFree.Count > 0)
                {
                    packet = _mFree.Pop();
                }
            }
            // The new packet is created outside the lock, since only the stack is shared.
            if (packet == null)
            {
                packet = new NetPacket();
            }
            packet.InPool = false;
            packet.Reset(0, 0, 0);
            return packet;
        }

        public NetPacket GetNetPacket(byte sysId, byte msgId, int series)
        {
            NetPacket packet = GetNetPacket();
            packet.Reset(sysId, msgId, series);
            return packet;
        }

        public void RecycleNetPacket(NetPacket packet)
        {
            if (packet == null)
            {
                return;
            }
            lock (_mLocker)
            {
                // InPool stops a packet recycled twice from sitting on the stack twice and being
                // handed to two users.
                if (packet.InPool)
                {
                    return;
                }
                packet.InPool = true;
                packet.socket = null;
                _mFree.Push(packet);
            }
        }

        // The receive queue of connection 0 (one queue per connection index).
        public void AllocRecvQueue()
        {
            lock (_mLocker)
            {
                if (_mRecvQueues.Count == 0)
                {
                    _mRecvQueues.Add(new Queue<NetPacket>());
                }
            }
        }

        public void AddRecvPacket(NetPacket packet, int index)
        {
            lock (_mLocker)
            {
                // Missing queues are added up to the index: index 2 on an empty list adds three
                // queues.
                while (_mRecvQueues.Count <= index)
                {
                    _mRecvQueues.Add(new Queue<NetPacket>());
                }
                _mRecvQueues[index].Enqueue(packet);
            }
        }

        public NetPacket GetRecvPacket(int index)
        {
            lock (_mLocker)
            {
                // Null when the index has no queue yet or its queue is empty.
                if (index >= _mRecvQueues.Count || _mRecvQueues[index].Count == 0)
                {
                    return null;
                }
                return _mRecvQueues[index].Dequeue();
            }
        }

        // Packets of a closed connection are not dispatched any more.
        public void OnDisconnect()
        {
            lock (_mLocker)
            {
                foreach (var queue in _mRecvQueues)
                {
                    while (queue.Count > 0)
                    {
                        NetPacket packet = queue.Dequeue();
                        // Unlike RecycleNetPacket, this does not clear the socket; the Reset in
                        // GetNetPacket clears it when the packet is reused.
                        packet.InPool = true;
                        _mFree.Push(packet);
                    }
                }
            }
        }
    }
}
