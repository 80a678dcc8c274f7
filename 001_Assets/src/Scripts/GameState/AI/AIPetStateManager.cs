/*
 * Runs a pet's AI as a machine of named states built on AIStateManager. InitAI reads the pet's AI
 * config, squares the range values so they can be compared with squared distances, and registers
 * every state under the name that ChangeState calls use. Each Update advances the heal and avoid
 * timers. Then, depending on the current state's tags, it processes queued messages, may switch to
 * heal_follow when a teammate needs healing, or may switch to away when the target is too close.
 * Otherwise it hands the frame to the current state's own Update. Incoming messages other than
 * alarm-area ones are queued for later processing.
 */
using GameLogic;
using UnityEngine;
using ActorSystem;

namespace GameState.AI
{
	public class AIPetStateManager : AIStateManager
	{
		/// <summary>
		/// Seconds accumulated toward the away decision; grown only inside AwayOfEnemyThinking and
		/// reset when a switch to away happens.
		/// </summary>
		private float _mbattleRangePassed = 0;
		/// <summary>
		/// Seconds since the last heal check passed its interval; grown every Update and reset in
		/// HealThinking.
		/// </summary>
		private float _mHealTimePassed = 0;
		public Pet mPet;
		/// <summary>
		/// Holds the squared config range after InitAI, for comparison with sqrMagnitude.
		/// </summary>
		public float battleRange;
		public float battleRangeDelay;
		public float ch2followRange;
		public float heal_hp_interval;
		public float mAvoidInterval = 5f;
		public float mAvoidTimePassed = 0;
		public float mAvoidMinInterval = 3f;
		public float mAvoidMaxInterval = 5f;

		public override void InitAI(Creature c)
		{
			mCreature = c;
			mPet = c as Pet;
			PetAIParams config = c.GetAIConfig();
			battleRangeDelay = config.Get_battleRangeDelay();
			battleRange = config.Get_battleRange();
			// Squared so distance checks skip the square root; a config range of 4 becomes 16.
			battleRange = battleRange * battleRange;
			ch2followRange = config.Get_ch2followRange();
			ch2followRange = ch2followRange * ch2followRange;
            // Scaled by 0.001 because it is compared against summed Time.deltaTime seconds; a
            // config value of 2000 gives 2.
            heal_hp_interval = UnityCommon.Singleton<PetModel>.Instance().mPetCommonConfig.heal_hp_interval * 0.001f;
			// Each pet draws its own interval, between 3 and 5 with the defaults above.
			mAvoidInterval = UnityEngine.Random.Range(mAvoidMinInterval, mAvoidMaxInterval);
			this.InitStates();
		}

		/// <summary>
		/// These names are the keys every ChangeState call in the states uses; "panic" maps to
		/// AIStatePetDummy and "reposition" to AIStatePetMove.
		/// </summary>
		private void InitStates()
		{
			AddState("idle", new AIStatePetIdle());
			AddState("chase", new AIStatePetChase());
			AddState("follow", new AIStatePetIFollow());
			AddState("escape_follow", new AIStatePetIEscapeFollow());
			AddState("useskill", new AIStatePetUseSkill());
			AddState("harm", new AIStatePetHarm());
			AddState("away", new AIStatePetAway());
			AddState("heal_follow", new AIStatePetHealFollow());
			AddState("heal", new AIStatePetHeal());
			AddState("lost_target", new AIStatePetLostTarget());
			AddState("panic", new AIStatePetDummy());
			AddState("reposition", new AIStatePetMove());
			AddState("error", new AIStateError());
		}

		public SkillControl.SkillUsage FindUsableHealSkill()
		{
			SkillControl.SkillUsage usableSkill = this.mCreature.GetUsableSkillByTags(SkillModel.GetAIHealTags(), false, true);
			return usableSkill;
		
		}

		/// <summary>
		/// Returns true only after switching to heal_follow, which tells Update to skip the rest of
		/// the frame.
		/// </summary>
		bool HealThinking()
		{
		    if (this.mCreature.mSkillModule.HasHealSkill == 0)
		    {
		        return false;
		    }
		    if (_mHealTimePassed < heal_hp_interval)
		    {
		        return false;
		    }
	        // The timer resets before the skill and target search, so a failed search still waits
	        // a full interval before the next try.
	        _mHealTimePassed = 0;
            SkillControl.SkillUsage skill = this.FindUsableHealSkill();
            if (skill != null)
            {
                AITeam team = AITeam.GetTeam(this.mCreature.TeamID);
                if (team == null)
                {
                    return false;
                }
                //find heal target
                Creature enemy = team.FindTeammateByHPRate(mCreature, PetModel.GetAIHealRatio());
                // The chosen teammate becomes the current target; heal_follow's PreCondition then
                // rejects it if it counts as an enemy.
                if (enemy)
                {
                    this.mCreature.SetCurrentTarget(enemy);
                    this.ChangeState("heal_follow", new object[0]);
                    return true;
                }
                else
                {
                    return false;
                }

            }
	        return false;


		}

		bool AwayOfEnemyThinking()
		{
			// This timer only grows while the current state carries the AwayThinking tag, because
			// Update calls this method only then.
			this._mbattleRangePassed += Time.deltaTime;
			if (this.mCreature.CurrentTarget != null && this._mbattleRangePassed > this.battleRangeDelay)
			{
				Creature enemy = this.mCreature.CurrentTarget;
				Vector3 dir = enemy.ThisTransform.position - this.mCreature.ThisTransform.position;
				// Height difference is dropped so only ground distance is compared against the
				// squared battle range.
				dir.y = 0;
				if (dir.sqrMagnitude < battleRange)
				{
					this._mbattleRangePassed = 0;
					this.ChangeState("away", new object[0]);
				    return true;
				}
			}
		    return false;
		}

		bool AvoidThinking()
		{
			
			// Like the heal check, the timer resets before the escape search, so a failed search
			// waits a whole interval.
			if (mAvoidTimePassed < mAvoidInterval)
			{
				return false;
			}

			mAvoidTimePassed = 0;
			Vector3 dir = Vector3.zero;
			if(mCreature.GetEscapePos(out dir, 5))
			{
				// GetEscapePos yields an offset, so it is added to the current position to give
				// reposition an absolute destination.
				return this.ChangeState("reposition", this.mCreature.ThisTransform.position + dir);
			}

			return false;
		}

		public override void Update()
		{
			// A precondition failure flagged on the manager forces idle and skips this frame's
			// thinking.
			if (this.mbPreConditionError)
			{
				this.mbPreConditionError = false;
				this.ChangeState("idle");
				return;
			}
			// Both timers advance every frame, whatever the current state is.
			this._mHealTimePassed += Time.deltaTime;
		    this.mAvoidTimePassed += Time.deltaTime;
			if (this.mCurrentState.IsTag((int)AIStateTagName.MessageHandle))
			{
				this.ProcessAIMessage();
			}
			// Healing is checked before distance, so a pet in a state tagged for both prefers
			// healing a teammate.
			if (this.mCurrentState.IsTag((int)AIStateTagName.HealingThinking) && this.HealThinking())
			{
				return;
			}
			if (this.mCurrentState.IsTag((int)AIStateTagName.AwayThinking)&&this.AwayOfEnemyThinking())
			{
				return;
			}
			if (this.mCurrentState != null)
			{
				this.mCurrentState.Update();
			}
		}

		/// <summary>
		/// Always reports the message as handled; alarm-area messages go straight to ResponseAlarm,
		/// and all others wait in mAIMessages.
		/// </summary>
		public override bool OnRecvAIMessage(AIMessage message)
		{
			eAIMessageType type = message.type;
			if(type == eAIMessageType.eAlarmArea)
			{
				this.ResponseAlarm(message);
			}
			else
			{
				this.mAIMessages.Add(message);
			}

			return true;
		}

		void ResponseAlarm(AIMessage message)
		{

		}


	}
}
