/*
 * A behavior-tree action that builds one packet through NetworkManager and sends it when the task
 * starts. It then succeeds on the first update.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("发送变身协议")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    [TaskCategory("效果")]
    [TaskIcon("Assets/Icons/StroyStart.png")]
    public class ChangeNetSend : Action
    {
        public override void OnStart()
        {
            // The packet is sent in OnStart, so each start of this task sends exactly one packet.
            // The later update only reports Success.
            NetWorkUnit.NetworkManager networkManager = NetWorkUnit.NetworkManager.Instance;
            NetWorkUnit.NetPacket p = networkManager.CreatePacket(6, 19);
            p.WriteUShort(1011);
            p.WriteByte(4);
            networkManager.SendPacket(p);
        }

        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }
    }

}
