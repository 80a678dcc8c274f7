/*
 * Chooses which pose and height offset a model shows from pose requests keyed by priority, with
 * repeated requests at one priority sharing a reference count. AddPose switches the current pose
 * at once when its priority beats the active one, and otherwise only records the request. When the
 * last reference of the active priority goes, RemovePose calls ResetSelectPose to pick the highest
 * remaining priority. Priority 0 also sets a main height offset, which is restored when no entries
 * remain.
 */
using System.Collections.Generic;
namespace ActorSystem
{
	public class PoseConfig
	{
		public int poseID;
		public float heightOffset;

		/// <summary>
		/// Counts AddPose calls at this priority not yet matched by RemovePose; RemovePose deletes
		/// the entry when it reaches 0.
		/// </summary>
		public int useCount;

		public int priority = -1;
	}
	public class ModelPoseManager
	{
		int mPoseID = 0;
		float mHeightOffset = 0;

		float mMainHeightOffset = 0;

		public List<PoseConfig> mPoseConfig = new List<PoseConfig>(); 

		public int mCurPriority = -1;


		public int poseID {
			get { return mPoseID; }
		}

		public float heightOffset {
			get { return mHeightOffset; }
		}

		public ModelPoseManager()
		{
		}

		public void SetCustonPose(int poseID)
		{
			// int.MaxValue means no AddPose priority can exceed it, so later requests only queue
			// until ResetSelectPose recomputes mCurPriority.
			mCurPriority = int.MaxValue;
			mPoseID = poseID;
			mHeightOffset = mMainHeightOffset;
		}

		/// <summary>
		/// 添加状态
		/// </summary>
		/// <param name="priority">状态优先级.不小于0，0=主要状态，最后恢复时都是它，其他状态释放都要执行一次检测</param>
		/// <returns>优先级是否成功修改</returns>
		public bool AddPose(int priority, int poseID, float heightOffset)
		{
            bool changed = false;

			if (priority < 0)
			{
				return changed;
			}

			// The main offset is stored even when this request does not become the active pose, so
			// ResetSelectPose can fall back to it.
			if (priority == 0)
			{
				mMainHeightOffset = heightOffset;
                changed = true;
			}

			if (priority > mCurPriority)
			{
				PoseConfig pc = new PoseConfig();
				pc.priority = priority;
				pc.poseID = poseID;
				pc.heightOffset = heightOffset;
				pc.useCount = 1;

				mCurPriority = priority;
                // This overwrites the true set by priority 0: with pose 5 showing and mCurPriority
                // -1, AddPose(0, 5, 1.2f) returns false because the pose ID did not change.
                changed = mPoseID != poseID;

                mPoseID = poseID;
				mHeightOffset = heightOffset;


				mPoseConfig.Add(pc);
			}
			else
			{
				// Equal or lower priority leaves the visible pose alone; an existing entry at this
				// priority keeps its original poseID and offset and only gains a reference.
				bool exist = false;

				for (int i = 0; i < mPoseConfig.Count; ++i)
				{
					PoseConfig old = mPoseConfig[i];
					if (old.priority == priority)
					{
						exist = true;
						old.useCount += 1;
						break;
					}
				}

				if (!exist)
				{
					PoseConfig pc = new PoseConfig();
					pc.priority = priority;
					pc.poseID = poseID;
					pc.heightOffset = heightOffset;
					pc.useCount = 1;

					mPoseConfig.Add(pc);
				}
			}

            return changed;
		}

		public bool RemovePose(int priority)
		{
			if (priority < 0)
			{
				return false;
			}



			bool reset = false;

			PoseConfig old = null;
			for (int i = 0; i < mPoseConfig.Count; ++i)
			{
				PoseConfig pc = mPoseConfig[i];
				if (pc.priority == priority)
				{
					old = pc;
					old.useCount -= 1;
					if (old.useCount == 0)
					{
						// Only losing the active priority triggers reselection and a true result;
						// dropping a lower entry leaves the visible pose as it was.
						if (old.priority == mCurPriority)
						{
							reset = true;
						}
						mPoseConfig.RemoveAt(i);
					}

					break;
				}
			}

			if (reset)
			{
				ResetSelectPose();
			}

			return reset;
		}

		/// <summary>
		/// A linear scan keeps the first entry of the highest priority, so ties go to the earliest
		/// one added; an empty list resets to pose 0 with the main offset.
		/// </summary>
		public void ResetSelectPose()
		{
			if (mPoseConfig.Count > 0)
			{
                PoseConfig config = mPoseConfig[0];

				for (int i = 0; i < mPoseConfig.Count; i++)
				{
					PoseConfig pc = mPoseConfig[i];
					if (pc.priority > config.priority)
					{
						config = pc;
					}
				}


				mCurPriority = config.priority;
				mPoseID = config.poseID;
				mHeightOffset = config.heightOffset;
			}
			else
			{
				mCurPriority = -1;
				mPoseID = 0;
				mHeightOffset = mMainHeightOffset;
			}
		}
	}
}
