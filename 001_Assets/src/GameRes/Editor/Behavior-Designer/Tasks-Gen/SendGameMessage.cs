/*
 * Behavior tree actions that post a global game event through MsgDispatcher, either when the task
 * starts or when the whole behavior completes. SendGameMessage sends one integer parameter and
 * SendGameMessageEX sends an integer array; both succeed on their first update. A private flag
 * records a start-time send so that completion does not repeat it.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using System;
using GameLogic;
using Cameras;
using GameCore;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("逻辑")]
    [TaskDescription("设相机跟随")]
    [TaskIcon("Assets/Icons/SendGameMessage.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    public class SendGameMessage : Action
    {
        public GlobalEventType Message = GlobalEventType.ShowMessageBox;
        public int nParam = 0;
        public bool OnCompleteOnly;
        public bool MustSend;
        /// <summary>
        /// Set only when OnStart sends, and cleared only by OnReset.
        /// </summary>
        private bool _mHasMessageSended = false;
        public override void OnStart()
        {
            if (!OnCompleteOnly)
            {
                _mHasMessageSended = true;
                MsgDispatcher.SendMessage(Message, nParam);
            }           
        }

        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            _mHasMessageSended = false;
        }

        /// <summary>
        /// With OnCompleteOnly set, the start send is skipped and this sends exactly once, whether
        /// or not MustSend is set. With both flags off, nothing is sent here. MustSend alone
        /// matters only if OnStart never ran, in which case this is the single send.
        /// </summary>
        public override void OnBehaviorComplete()
        {
            if (!_mHasMessageSended && MustSend)
            {
                MsgDispatcher.SendMessage(Message, nParam);
            }
            else
            {
                if (OnCompleteOnly)
                {
                    MsgDispatcher.SendMessage(Message, nParam);
                }
            }
        }
    }
    [TaskCategory("逻辑")]
    [TaskIcon("Assets/Icons/SendGameMessage.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    public class SendGameMessageEX : Action
    {
        public GlobalEventType Message = GlobalEventType.MovieComplete;
        public bool OnCompleteOnly;
        public bool MustSend;
        private bool _mHasMessageSended = false;
        public int[] nParamArray;

        public override void OnStart()
        {
            if (!OnCompleteOnly)
            {
                _mHasMessageSended = true;
                MsgDispatcher.SendMessage(Message, nParamArray);
            }
        }

        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            _mHasMessageSended = false;
        }

        /// <summary>
        /// Makes the same decision as SendGameMessage, passing the whole array as the event
        /// argument.
        /// </summary>
        public override void OnBehaviorComplete()
        {
            if (!_mHasMessageSended && MustSend)
            {
                MsgDispatcher.SendMessage(Message, nParamArray);
            }
            else
            {
                if (OnCompleteOnly)
                {
                    MsgDispatcher.SendMessage(Message, nParamArray);
                }
            }
        }
    }
}
