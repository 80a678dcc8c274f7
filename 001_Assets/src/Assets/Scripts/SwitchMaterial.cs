/*
 * When started, tells the Creature on the task's GameObject to switch to material MaterialID. If
 * there is no Creature, the task does nothing.
 */
using UnityEngine;
using System;
using CustomShaders;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("特效")]
    [TaskDescription("")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    [TaskIcon("Assets/Icons/SwitchMaterial.png")]
    public class SwitchMaterial : Action
    {
        public int MaterialID;
        public SwitchMaterial()
        {

        }

        public override void OnStart()
        {
            GameLogic.Creature creature = GetComponent<GameLogic.Creature>();
            if (creature != null)
            {
                creature.SwitchMaterial(MaterialID);
            }
        }
    }
}
