/*
 * Moves the pet toward its current enemy until its chosen skill is in cast range, then hands over
 * to harm. PreCondition picks the skill, trying config-tagged skills (chosen randomly if the
 * config says so) before a basic attack, and stores it on the creature. SelfUpdate and the harm
 * state read that stored skill. Each tick the state drops to idle when the player avatar is out of
 * network battle or has no last attacked target. It tries escape_follow when the pet is too far
 * from the player, and lets ChangeTargetToPlayer take over. It then checks that the target is
 * still valid and attackable before testing range or walking toward a better attack position.
 */
using GameLogic;
using UnityEngine;

namespace GameState.AI
{
       public class AIStatePetChase : AIStatePetBase
       {
	       private float mLastCheckChase = 0f;

	       private float battleRangeStart = 0f;
	       private bool mDidWalk = false;

	       public bool mIsSkillUsable = false;

	       public AIStatePetChase()
	       {
		    
	       }

	       /// <summary>
	       /// Turns on tag slots 0 through 6; heal_follow turns on only 0, 2, 3 and 4.
	       /// </summary>
	       public override void InitTags()
	       {
		       base.InitTags();
		       this.mAITags[0] = true;
		       this.mAITags[1] = true;
		       this.mAITags[2] = true;
		       this.mAITags[3] = true;
		       this.mAITags[4] = true;
		       this.mAITags[5] = true;
		       this.mAITags[6] = true;
	       }

	       public override bool PreCondition(AIState oldstate, params object[] args)
	       {
		       if (!this.mCreature.CanUseSkill)
		       {
			       return false;
		       }

		       if (!this.mCreature.CanWalk)
		       {
			       return false;
		       }

		       if (this.mCreature.CurrentTarget == null)
		       {
			       return false;
		       }

		       if (!this.mCreature.IsEnemy(this.mCreature.CurrentTarget))
		       {
			       return false;
		       }

		       // Tagged skills come first; the basic attack is the fallback, stored through a
		       // separate setter.
		       PetAIParams config = this.mCreature.GetAIConfig();
		       int[] skilltags = config.Get_attack_habit();
		       bool bRandom = config.Get_selectSkillRandomly();
		       SkillControl.SkillUsage usableSkill = this.mCreature.GetUsableSkillByTags(skilltags, bRandom);
		       if (usableSkill != null)
		       {
			       this.mCreature.SetUsableSkill(usableSkill);
			       return true;
		       }

			   usableSkill = this.mCreature.FindUsableAttack();
			   if (usableSkill != null)
			   {
				   this.mCreature.SetUsableAttack(usableSkill);
				   return true;
			   }

                   // Clears any stored skill so later states do not act on a stale one when
                   // nothing is usable.
                   this.mCreature.SetUsableSkill(null);
		       return false;
	       }

	       public override void Enter(AIState oldstate, params object[] args)
	       {
		       base.Enter(oldstate);
		       this.battleRangeStart = Time.time;
		       this.mCircularPercent = 0.75f;
               // Switches the manager into battle mode on every entry into chase.
               mOwner.SetAIMode(eAIMode.eBattle);
	       }
      
	       public override void SelfUpdate()
	       {
		       if (!this.IsNextTick(AIStatePetBase.TICK_INTERVAL))
		       {
			       return;
		       }

                PlayerAvatar player = PlayerAvatarControl.PlayerAvatar;
                // A pet only keeps chasing while the player avatar is fighting; otherwise it
                // clears its target and idles.
                if (!player.IsNetworkStateBattle || player.LastAttackedTargetHandle == 0)
                {
                    this.mCreature.SetCurrentTarget(null);
                    this.mOwner.ChangeState("idle");
                    return;
                }




                //脱离战斗
                if (NeedFollowPlayer(mOwner.ch2followRange))
                {
                    // NeedFollowPlayer receives the squared follow range; if escape_follow refuses
                    // entry, chase continues below.
                    if (this.mOwner.ChangeState("escape_follow"))
                    {
                        return;
                    }
                }
                



		       // A true result means the target handling was taken over, so this tick ends.
		       if (ChangeTargetToPlayer())
		         return;

		       Creature skillTarget = this.mCreature.CurrentTarget;
		       if (skillTarget == null)
		       {
			       this.mOwner.ChangeState("idle");
			       return;
		       }

		       if (!this.mCreature.IsAttackable(skillTarget))
		       {
			       this.mCreature.SetCurrentTarget(null);
			       this.mOwner.ChangeState("idle");
			       return;
		       }

		       // PreCondition stored the skill; if something cleared it since, there is nothing to
		       // cast.
		       if (this.mCreature.UsableSkill == null)
		       {
			       this.mOwner.ChangeState("idle");
			       return;
		       }


		       float distance;
		       if (
			       this.mCreature.IsInCastRange(skillTarget.ThisTransform.position, skillTarget.RadiusForSkillCollision, out distance))
		       {
			       // Passes its own state name to harm as the argument.
			       this.mOwner.ChangeState("harm", this.mName);
			       return;
		       }

		       //see if can get a better position
		       Vector3 dest;
		       // Walks only when a better attack position is found.
		       bool walk = this.LockTargetForAttackPortPosition(skillTarget, AIStatePetBase.TICK_INTERVAL, out dest);
		       if (walk)
		       {
			       this.mCreature.CommandWalk(dest);
		       }


	       }
       }
}
