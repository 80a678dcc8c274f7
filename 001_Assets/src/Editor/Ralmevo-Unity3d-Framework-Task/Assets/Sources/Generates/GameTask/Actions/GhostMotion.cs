/*
 * Declares the settings for an afterimage effect: how long it lasts, how often images spawn, how
 * long each one lives, their colour and which body parts they cover. Only the constructor has
 * logic, and it fills the default body-part list.
 */
using UnityEngine;
using ActorSystem;
using System.Collections.Generic;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("效果")]
    [TaskDescription("残影效果")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112"),TaskIcon("Assets/Icons/GhostMotion.png")]
    public class GhostMotion : Action
    {
        [BehaviorDesigner.Runtime.Tasks.Tooltip("直到行为树结束")]
        public bool utilActionComplete = true;
        [BehaviorDesigner.Runtime.Tasks.Tooltip("持续时间（utilActionComplete为false时生效）")]
        public float duration = 0.5f;
        [BehaviorDesigner.Runtime.Tasks.Tooltip("残影生成的间隔")]
        public float ghostInterval = 0.1f;
        [BehaviorDesigner.Runtime.Tasks.Tooltip("残影的生命周期")]
        public float ghostLifeCycle = 2f;
        [BehaviorDesigner.Runtime.Tasks.Tooltip("残影的颜色")]
        public Color ghostColor = Color.white;
        [BehaviorDesigner.Runtime.Tasks.Tooltip("作用包含的身体部分")]
        public List<eBodyParts> includeParts = new List<eBodyParts>();
        /// <summary>
        /// Seeds includeParts with four parts (BODY, HP_LH, HP_RH and COMMON), so a new task covers
        /// them without the list being edited.
        /// </summary>
        public GhostMotion()
        {
            includeParts.Add(eBodyParts.BODY);
            includeParts.Add(eBodyParts.HP_LH);
            includeParts.Add(eBodyParts.HP_RH);
            includeParts.Add(eBodyParts.COMMON);
        }
    }
}
