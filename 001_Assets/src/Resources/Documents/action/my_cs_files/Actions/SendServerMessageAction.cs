/*
 * Sends a packet to the server when the action starts, building it through
 * NetworkManager.CreatePacket from Pid and Sid read from action data and passing it to SendPacket.
 * The action then succeeds on its first update.
 */
using UnityEngine;
using GameCore;
using NetWorkUnit;
using SPPacket;
namespace ActionSystem
{
    //-------------------------------------------------------------------
    public class SendServerMessageAction : Action
    {
        public int Pid = 0;
        public int Sid = 0;
        public bool LogSend = true;

        //-------------------------------------------------------------------
        public override ActionType typeid
        {
            get
            {
                return ActionType.SendServerMessage;
            }
        }

        //-------------------------------------------------------------------
        public override void ReadActionData(ActionData data)
        {
            // Fields are read in serialized order after the base data: Pid, Sid, then LogSend.
            base.ReadActionData(data);
            Pid = data.ReadInt32();
            Sid = data.ReadInt32();

            LogSend = data.ReadBool();
        }


        //-------------------------------------------------------------------
        public override void OnActionRunnerComplete()
        {
        }



        //-------------------------------------------------------------------
        public override void OnEnd()
        {
        }

        //-------------------------------------------------------------------
        public override void OnStart()
        {
            NetworkManager netmgr = NetworkManager.Instance;
            // Both ids are narrowed to byte, so only their low 8 bits reach CreatePacket; for
            // example, a Pid of 300 becomes 44.
            NetPacket pkt = netmgr.CreatePacket((byte)Pid, (byte)Sid);

            netmgr.SendPacket(pkt);

        }
        public override ActionStatus OnUpdate()
        {
            return ActionStatus.Success;
        }

    };
};
