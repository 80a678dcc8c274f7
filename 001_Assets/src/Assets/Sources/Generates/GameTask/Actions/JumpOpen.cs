/*
 * Enters a story jump: it hides or restores UI windows, then starts the story system's UI block.
 * The mask handle is kept in StorySystem.JumpUIMaskValue, so a call with isShowHUD true undoes the
 * mask saved by an earlier call with it false.
 */
using UnityEngine;
using VELNOZO;
using ConfigData;
using GameLogic;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("效果")]
    [TaskDescription("跳跃开启")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    [TaskIcon("Assets/Icons/StroyStart.png")]
    public class JumpOpen : Action
    {
        [BehaviorDesigner.Runtime.Tasks.Tooltip("是否不允许操作")]
        public bool isNotJokstrick = true;
        [BehaviorDesigner.Runtime.Tasks.Tooltip("显示HUD")]
        public bool isShowHUD = false;
        public override void OnStart()
        {
            // When false, masks the HUDName window and saves the handle. When true, unmasks using
            // the saved handle.
            if(!isShowHUD)
            {
                Framework.StorySystem.Instance.JumpUIMaskValue = VELNOZOManager.Instance.MaskWindow(new GUIWindowType[] { GUIWindowType.HUDName });
            }
            else
            {
                VELNOZOManager.Instance.UnMaskWindow(Framework.StorySystem.Instance.JumpUIMaskValue);
            }
            // Runs in both cases, and passes isNotJokstrick straight to StartBlockUI.
            Framework.StorySystem.Instance.StartBlockUI(isNotJokstrick);
        }
        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }
        public override void OnReset()
        {
        }
    }
}
