/*
 * Base AI task holding a name and a creature; derived tasks override Update, which by default
 * reports the task as still running.
 */
namespace GameState.AI
{
    using AdvancedInspector;
    using GameLogic;
    using UnityEngine;

    public class AITask
    {
        [Inspect]
        protected string mName;
        protected Creature mCreature;
        public AITask()
        {

        }

        public void SetName(string name)
        {
            mName = name;
        }

        public void SetCreature( Creature cc)
        {
            mCreature = cc;
        }

        public virtual AITaskResult Update()
        {
            return AITaskResult.eRunning;
        }
    }
}
