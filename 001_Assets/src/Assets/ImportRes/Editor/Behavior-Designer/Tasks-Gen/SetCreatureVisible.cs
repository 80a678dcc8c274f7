/*
 * Shows or hides the renderers of the Creature component on the task's own GameObject, with
 * separate switches for shadow, HUD and selection display. OnAwake records whether the renderers
 * were enabled before any change. OnStart applies the chosen state. When the behavior completes
 * and this task never started, the recorded state is put back.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using GameLogic;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("实体")]
    [TaskDescription("指定Creatrue是否显示")]
    [TaskIcon("Assets/Icons/SetCreatureVisible.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    public class SetCreatureVisible : Action
    {
        public bool IsVisible = true;
        public bool RestoreVisiblityIfNotStarted = true;
        public bool withShadow = true;
        public bool withHUD = true;
        public bool withSelect = false;
        private Creature mCreature;
        private bool mLastVisible = false;
        private bool mStarted = false;

        public override void OnAwake()
        {
            mStarted = false;
            mCreature = gameObject.GetComponent<Creature>();
            mLastVisible = mCreature.GetRendererEnable();
        }
        public override void OnStart()
        {
            mStarted = true;
            mCreature.SetRendererEnable(IsVisible, withShadow, withHUD, withSelect);
        }
        public override void OnBehaviorComplete()
        {
            if (RestoreVisiblityIfNotStarted && !mStarted)
            {
                // The restore passes true for shadow, HUD and selection, not the task's own flags.
                mCreature.SetRendererEnable(mLastVisible, true, true, true);
            }
        }
    }
}
