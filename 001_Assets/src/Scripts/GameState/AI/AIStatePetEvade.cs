/*
 * Takes the pet out of an active alarm region. Enter receives the state to return to and the alarm
 * ID, looks the region up, and asks it for a position outside the danger. It then tries a
 * teleport-tagged skill toward that position and falls back to walking if no skill exists or the
 * cast fails. SelfUpdate moves through the stage each tick. Teleport waits for the skill command
 * to end and re-enables message handling. Walkaway waits for the alarm to disappear. Exit returns
 * to the saved state or, failing that, to idle.
 */
using ActorSystem;
using GameEffects;
using GameLogic;
using UnityEngine;

namespace GameState.AI
{
	public class AIStatePetEvade : AIStatePetBase
	{
		private EvadeType mEvadeStage;
		private uint mAlarmID;
		private Vector3 mEvadePosition;
		private Evade mEvadeParams;

		public AIStatePetEvade()
		{
		}

		public override bool PreCondition(AIState oldstate, params object[] args)
		{
			// Enter reads args[0] as the state to return to and args[1] as the alarm ID.
			if (args == null || args.Length <= 0)
			{
				return false;
			}

			return this.mCreature.CanWalk && this.mCreature.CanUseSkill;
		}

		public override void Enter(AIState oldstate, params object[] args)
		{
			this.mMasterStateName = args[0] as string;
			// Unboxing needs a boxed uint exactly; any other boxed numeric type throws
			// InvalidCastException.
			this.mAlarmID = (uint)args[1];
			base.Enter(oldstate);
			EffectAlarmRegion alarmRegion = EffectAlarmRegion.FindActiveAlarm(this.mAlarmID);
			if (alarmRegion == null)
			{
				// With no active alarm, the next tick goes straight to exit.
				mEvadeStage = EvadeType.eExit;
				return;
			}

			if (!alarmRegion.GetOutOfCollide(mCreature, ref mEvadeParams))
			{
				mEvadeStage = EvadeType.eExit;
				return;
			}

			// Message handling is off during the evade so queued messages cannot pull the pet out
			// mid-escape.
			this.SetTag((int) AIStateTagName.MessageHandle, false);
			this.mEvadePosition = this.mEvadeParams.Pos;
			SkillControl.SkillUsage skill = this.mPet.GetUsableSkillByTags(SkillModel.GetAITeleportTags());
			this.mPet.SetUsableSkill(skill);
			if (skill != null)
			{
				// Only x and z of the escape position are passed to the skill.
				if (this.mCreature.RunUsableSkill(this.mEvadePosition.x, this.mEvadePosition.z))
				{
					this.mEvadeStage = EvadeType.eTeleport;
				}
				else
				{
					this.mEvadeStage = EvadeType.eWalkaway;
					this.mCreature.CommandWalk(this.mEvadePosition);
				}
			}
			else
			{
				this.mEvadeStage = EvadeType.eWalkaway;
				this.mCreature.CommandWalk(this.mEvadePosition);
			}

		}

		public override void Leave(AIState newstate)
		{
			base.Leave(newstate);
		}

		public override void SelfUpdate()
		{
			if (!this.IsNextTick(AIStatePetBase.TICK_INTERVAL))
			{
				return;
			}

			switch (this.mEvadeStage)
			{
				case EvadeType.eTeleport:
					// A null running command means the teleport skill has finished.
					if (this.mCreature.RunningSkillCommand == null)
					{
						this.SetTag((int) AIStateTagName.MessageHandle, true);
						EffectAlarmRegion alarmRegion = EffectAlarmRegion.FindActiveAlarm(this.mAlarmID);
						if (alarmRegion == null)
						{
							this.mEvadeStage = EvadeType.eExit;
						}
					}

					break;
				case EvadeType.eWalkaway:
					EffectAlarmRegion alarm = EffectAlarmRegion.FindActiveAlarm(this.mAlarmID);
					if (alarm == null)
					{
						this.mEvadeStage = EvadeType.eExit;
					}

					break;
				case EvadeType.eExit:
					// Falls back to idle if the saved state refuses entry.
					if (!this.mOwner.ChangeState(this.mMasterStateName))
					{
						this.mOwner.ChangeState("idle");
					}

					break;
			}
		}

		/// <summary>
		/// Refuses every AI message while evading.
		/// </summary>
		public override bool OnAIMessage(AIMessage message)
		{
			return false;
		}
	}
}
