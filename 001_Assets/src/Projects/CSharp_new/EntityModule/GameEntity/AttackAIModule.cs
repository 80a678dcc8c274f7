/*
 * Tracks a combo of normal attack skill ids, stepping through them in list order and going back to
 * the first when too much time passes between attacks. Callers read the current id with
 * GetNormalAttackID and report a use with MarkUseNormalAttack or the Check variants. The time of
 * the last marked use decides when the combo restarts.
 */
using AttributeFunc;
using Build_cs_message;
using GameLogic;
using GameState;
using GameState.Cache;
using UnityEngine;

namespace EntityModule
{
	[AdvancedInspector.Inspect]
    public class AttackModule
    {
	    /// <summary>
	    /// Unscaled time of the last marked attack. A value of 0 means no attack is pending, which
	    /// turns off the timeout in GetNormalAttackID.
	    /// </summary>
	    protected float mAttackStartTime = 0;
	    protected int mNextAttack = 0;

	    [AdvancedInspector.Inspect]
	    public System.Collections.Generic.List<int> mNormalAttackIDList
			= new System.Collections.Generic.List<int>();


		

		public AttackModule()
		{
		}
			    

		public void Initialize()
		{
		}

		public void Reset()
		{
			mNormalAttackIDList.Clear();
			mAttackStartTime = 0;
			mNextAttack = 0;
		}

		public int GetNormalAttackID()
		{
			if (mNormalAttackIDList.Count == 0) return -1;

			int skillid = mNormalAttackIDList[mNextAttack];
		    float skillCd = GameState.SkillControl.GetSkillCD(skillid);
		    float offsetTime = Framework.OptionInterface.PlayerSkill_BreakToFirstNormalAttack;
			// Restarts the combo when the gap since the last attack is longer than the current
			// skill's CD plus the offset. With CD 1.0, offset 0.5 and the last attack at 10, a
			// call at 11.6 returns to index 0.
			if (mAttackStartTime > 0 && Time.unscaledTime - mAttackStartTime > skillCd  + offsetTime) {
				ResetNormalAttackQueue();
			}

			int id = mNormalAttackIDList[mNextAttack];
			return id;
		}

		public void ResetNormalAttackQueue()
		{
			mNextAttack = 0;
		}

		public void MarkUseNormalAttack()
		{
			mAttackStartTime = Time.unscaledTime;
			// Wraps around, so with three ids the index runs 0, 1, 2, 0.
			mNextAttack++;
			if (mNextAttack >= mNormalAttackIDList.Count)
			{
				mNextAttack = 0;
			}
		}

		public void CheckAndMarkUseNormalAttack(int id)
		{
			for (int i = 0; i < mNormalAttackIDList.Count; i++)
			{
				if (mNormalAttackIDList[i] == id)
				{
					MarkUseNormalAttack();
					return;
				}
			}
		}

		public void CheckAndResetNormalAttackQueue(int id)
		{
			for (int i = 0; i < mNormalAttackIDList.Count; i++)
			{
				if (mNormalAttackIDList[i] == id)
				{
					mNextAttack = 0;
					mAttackStartTime = 0;
					return;
				}
			}
		}

		public int GetNextAttackIndex()
		{
			return mNextAttack;
		}

		public bool IsAttack(int skillid)
		{
			return mNormalAttackIDList.Contains(skillid);
		}
    }
}
