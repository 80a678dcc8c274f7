/*
 * Masks or unmasks the listed GUI window types through VELNOZOMaskManager on start, according to
 * mask. It then succeeds on the first update.
 */
using System.Collections.Generic;
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using VELNOZO;
namespace BehaviorDesigner.Runtime.Tasks
{
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    [TaskIcon("Assets/Icons/MaskWindow.png")]
    [TaskCategory("UI")]
    [TaskDescription("设置屏蔽窗口")]
    public class MaskWindow : Action
    {
        public bool mask = true;
        public List<GUIWindowType> windowType = new List<GUIWindowType>();
        
        public override void OnStart()
        {
            if (mask)
            {
              // The list is turned into a fresh array on each call, and an empty list passes an
              // empty array.
              VELNOZOMaskManager.Instance.MaskWindow(windowType.ToArray());   
            }
            else
            {
              VELNOZOMaskManager.Instance.UnMaskWindow(windowType.ToArray());
            }
        }

        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }
    }
}
