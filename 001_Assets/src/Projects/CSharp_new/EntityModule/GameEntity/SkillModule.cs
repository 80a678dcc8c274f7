/*
 * Holds an entity's skill table and an AI-facing summary derived from it: counts of heal, purge,
 * life-saving and dart skills, the average cast range of attack-slot skills, and the currently
 * chosen skill with its range. SkillUseInfo is filled first, then Initialize derives the summary.
 * Reset returns every field to its empty state for reuse, and Merge carries cooldown timing over
 * from an older module. A shared common cooldown is checked against the last use time.
 */
using AttributeFunc;
using GameState;
using GameState.Cache;
using UnityEngine;
using System.Collections.Generic;
using SkillUsage = GameState.SkillControl.SkillUsage;
using EntityModule;
using BeanDefine;

using GameLogic;

namespace EntityModule
{
	[AdvancedInspector.Inspect]
	public class SkillModule
	{
		[AdvancedInspector.Group("debug")]
		public int HasHealSkill = 0;
         [AdvancedInspector.Group("debug")]
		 public int HasLifeSavingSkill = 0;
         [AdvancedInspector.Group("debug")]
		 public int HasPurgeSkill = 0;
        

		
		/// <summary>
		/// Set through SetUsableSkill, which keeps mUsableSkillRange equal to the skill's cast
		/// range, or 0 when the skill is null.
		/// </summary>
		protected SkillUsage mUsableSkill = null;
		protected float mUsableSkillRange = 0f;
		protected float mAverageSkillRange = 0f;

		public int[] UseSkillInOrder = null;
		public int UseSkillInOrderIndex = 0;

		protected float mLastSkillUseTime = 0f;
		protected float CommonCDOffset = 0f;

		public int HasDartSkill = 0;
		protected SkillUsage mUsableDartSkill = null;
		
		[AdvancedInspector.Inspect]
		[AdvancedInspector.Descriptor(Name = "可使用技能")]
		public Dictionary<int, SkillUsage> SkillUseInfo = new Dictionary<int, SkillUsage>(); 
		
		public int AwakeEnterSkillId = 0;

		public SkillModule()
		{
		}
		
		[AdvancedInspector.Inspect]
		[AdvancedInspector.Descriptor(Name = "当前可用技能")]
		public SkillUsage UsableSkill
		{
			get
			{
				return mUsableSkill;
			}
		}

	    [AdvancedInspector.Inspect]
	    [AdvancedInspector.Descriptor(Name = "技能平均距离")]
	    public float AverageSkillRange
	    {
	        get { return mAverageSkillRange; }
	        set { mAverageSkillRange = value; }
	    }

		[AdvancedInspector.Descriptor(Name = "当前可用技能攻击范围")]
		public float UsableSkillRange
		{
			get{
				return mUsableSkillRange;
			}
			set{
				mUsableSkillRange = value;
			}
		}

		public void SetUsableSkill(SkillUsage skillusage)
		{
			mUsableSkill = skillusage;

			if (skillusage != null) {
				mUsableSkillRange = skillusage.CastRange;
			} else {
				mUsableSkillRange = 0;
			}
		}

		public void Initialize()
		{
		    HasHealSkill = 0;
		    HasLifeSavingSkill = 0;
		    HasPurgeSkill = 0;
			HasDartSkill = 0;
		    int count = 0;
			
			// Attack-slot skills feed the average range, and every other slot adds its AI tags to
			// the counters.
			foreach (var item in SkillUseInfo) {
				SkillUsage skillEntry = item.Value;
				if (item.Value.slotType == SkillSlotType.eAttack)
				{
					AverageSkillRange += item.Value.CastRange;
					count++;
				}
				else
				{
					List<int> AITags = skillEntry.config.AITags;
					SetSKillAITags(AITags);
				}
			}

			// Two attack skills with ranges 2 and 4 give an average of 3. With no attack skills
			// the range falls back to 1.
			if (count > 0)
			{
				AverageSkillRange /= count;
			}
			else
			{
				AverageSkillRange = 1;
			}
		}

	    private void SetSKillAITags(List<int> AITags)
        {
            // Each tag counts toward at most one counter, checked in the order heal, purge,
            // life-saving, dart. A skill with two heal tags therefore adds 2 to HasHealSkill.
            for (int i = 0; i < AITags.Count; i++)
            {
                if (SkillModel.IsHealer(AITags[i]))
                {
                    HasHealSkill++;
                }
                else if (SkillModel.IsPurgeSkill(AITags[i]))
                {
                    HasPurgeSkill++;
                }
                else if (SkillModel.IsLifeSavingSkill(AITags[i]))
                {
                    HasLifeSavingSkill++;
                }
                else if (SkillModel.IsDart(AITags[i]))
                {
                    HasDartSkill++;
                }
            }
        }

		public void SetLastUseTime(float time)
		{
			mLastSkillUseTime = time;
		}

		public bool IsInCommonCD(float CommonCD)
		{
			// Compared against realtimeSinceStartup, so SetLastUseTime needs a time from that
			// clock. With the last use at 10.0, CommonCD 1.0 and offset 0.2, a check at 11.1 is
			// still in cooldown because 1.1 < 1.2.
			return Time.realtimeSinceStartup - mLastSkillUseTime < CommonCD + CommonCDOffset;
		}

		public void SetCommonCDOffset(float offset)
		{
			CommonCDOffset = offset;
		}

		public void Merge(SkillModule older)
		{
			mLastSkillUseTime = older.mLastSkillUseTime;
			// Only skills present in both modules are touched. An older LastUseTime is copied only
			// where this module's entry is still 0, so newer uses are kept.
			foreach (var item in SkillUseInfo)
			{
				SkillUsage sUsage = null;
				older.SkillUseInfo.TryGetValue(item.Key, out sUsage);
				if (sUsage != null)
				{
					if (item.Value.LastUseTime == 0)
					{
						item.Value.LastUseTime = sUsage.LastUseTime;
					}
				}
			}
		}

		public SkillUsage UsableDartSkill
		{
			get{ return mUsableDartSkill; }
			set{ mUsableDartSkill = value; }
		}

        public void Reset()
        {
            HasHealSkill = 0;
            HasLifeSavingSkill = 0;
            HasPurgeSkill = 0;
            HasDartSkill = 0;
	        SkillUseInfo.Clear();
            mUsableSkill = null;
            mUsableSkillRange = 0f;
            mAverageSkillRange = 0f;
            UseSkillInOrder = null;
            UseSkillInOrderIndex = 0;
            mLastSkillUseTime = 0f;
            CommonCDOffset = 0f;
            mUsableDartSkill = null;
            AwakeEnterSkillId = 0;
        }
	}
}
