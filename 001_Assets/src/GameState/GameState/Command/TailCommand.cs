/*
 * Stores a command type and a target point that can be applied to a creature later. Apply acts
 * only on walk commands, sending the creature to target.
 */
using UnityEngine;
using GameLogic;

namespace GameState.Command
{
    public class TailCommand
    {
        public readonly eCommandType type;
        public readonly Vector3 target;

        public TailCommand(eCommandType type, Vector3 target)
        {
            this.type = type;
            this.target = target;
        }

        public void Apply(Creature creature)
        {
            if (creature == null)
            {
                return;
            }
            // Other command types, and a null creature, do nothing.
            switch (type)
            {
                case eCommandType.eWalkCommand:
                    creature.CommandWalk(target);
                    break;
            }
        }
    }
}
