/*
 * Behavior tree action that builds one network packet from two IDs and sends it through
 * NetworkManager when the task starts, then succeeds.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using System;
using NetWorkUnit;


namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("网络")]
    [TaskDescription("向服务器发送消息")]
    [TaskIcon("Assets/Icons/SendServerMessage.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    public class SendServerMessage : Action
    {
        public int Pid;
        public int Sid;
        public bool LogSend = true;
        public override void OnStart()
        {
            NetworkManager net = NetworkManager.Instance;
            // Both IDs are cast to byte, so values outside 0-255 wrap around; 300 is sent as 44.
            NetPacket pkt = net.CreatePacket((byte)Pid, (byte)Sid);
            net.SendPacket(pkt);
        }

        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }
    }
}
