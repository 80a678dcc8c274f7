/*
 * Moves the pet away from its current target by about the battle range. Once the pet stops moving,
 * it goes back to chase if it still has a target and to idle if it does not.
 */
using GameLogic;
using UnityEngine;

namespace GameState.AI
{
       public class AIStatePetAway : AIStatePetBase
       {
	       public AIStatePetAway()
	       {
		    
	       }

	       public override bool PreCondition(AIState oldstate, params object[] args)
	       {
		       // Entering only requires that the pet can walk; a missing target simply means no
		       // walk is issued.
		       return this.mCreature.CanWalk;
	       }

	       public override void Enter(AIState oldstate, params object[] args)
	       {
		       base.Enter(oldstate);
			   Creature target = this.mCreature.CurrentTarget;
			   if (target != null)
			   {
				   PetAIParams config = this.mCreature.GetAIConfig();
				   // The raw, unsquared config value is used here as a distance in world units,
				   // unlike the squared copy kept by the manager.
				   float battleRange = config.Get_battleRange();
				   Vector3 dir = this.mCreature.ThisTransform.position - target.ThisTransform.position;
				   dir = dir.normalized;
				   // Int overload of Random.Range, so the yaw jitter is a whole number of degrees
				   // from -8 to 7.
				   dir = Quaternion.Euler(0, UnityEngine.Random.Range(-8, 8), 0) * dir;
				   dir = dir * battleRange;
				   Vector3 dest = this.mCreature.ThisTransform.position + dir;
				   this.mCreature.CommandWalk(dest);
			   }
		
	       }

	       public override void SelfUpdate()
	       {
		       if (!this.IsNextTick(AIStatePetBase.TICK_INTERVAL))
		       {
			       return;
		       }


		       // Arrival is detected by the pet no longer moving, checked once per tick interval.
		       if (!this.mCreature.IsMoving)
		       {
			       if (this.mCreature.CurrentTarget != null)
			       {
				       this.mOwner.ChangeState("chase");
			       }
			       else
			       {
				       this.mOwner.ChangeState("idle");
			       }
		       }

	       }
       }
}
