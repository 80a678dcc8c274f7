/*
 * Preloads a group's body models and effects, keeping the created slots and effect IDs until
 * ReleasePreload is called. PreloadModel looks up each model's body config and its common
 * attachments in ActorModelBuilder's tables, building one preload slot per entry found.
 * PreloadEffect asks GameEffectMgr to preload each effect. ReleasePreload destroys the slots and
 * clears the cache flag of each stored effect ID.
 */
using ActorSystem;
using ConfigData;
using GameEffects;
using System.Collections.Generic;
using UnityCommon;
using UnityEngine;

namespace Loaders
{
    public class AssetPreloadGroup
	{
		public List<int> mPreloadEffectID;
		public List<AttachmentSlot> mPreLoadSlot;
        public int m_RendererLayer;
		public AssetPreloadGroup()
		{
		}

		public void PreloadModel(List<int> modelIDList)
		{
			if(modelIDList == null)
				return;
			mPreLoadSlot = new List<AttachmentSlot>();
			for(int i =0; i < modelIDList.Count; i++)
			{
				int modelID =modelIDList[i];
				charModelInfo bodyInfo = ActorModelBuilder.s_bodyConfig.Get(modelID, true);

				if (bodyInfo == null)
				{
					Debug.LogError("PreloadModel No Config Defined body " + modelID);
					// A missing body config is logged and skipped, so that model's common
					// attachments are not preloaded either.
					continue;
				}

				AttachmentSlot slot = new AttachmentSlot(null,null,eBodyParts.BODY,"PreLoad", false, m_RendererLayer, 1, false);
				slot.PreLoad(bodyInfo);
                
				mPreLoadSlot.Add(slot);
				List<int> common = bodyInfo.GetComponents();
				if(common != null)
				{
					for(int j =0; j < common.Count; j++)
					{
						int commonAttach = common[j];
						attachmentInfo attInfo = ActorModelBuilder.s_commonAttachmentInfo.Get(commonAttach, true);
						if (attInfo != null)
						{
							var att = new AttachmentSlot(null, null, eBodyParts.COMMON, "PreLoad",false, m_RendererLayer, 1, false);
							att.PreLoad(attInfo);
							mPreLoadSlot.Add(att);
						}
						else
						{
							Debug.LogError("PreloadModel No Config Defined common: " + commonAttach);
						}
					}
				}
			}
		}
		
		public void PreloadEffect(List<int> effectIDList)
		{
			if(effectIDList == null)
				return;
			// The list is stored by reference, so ReleasePreload later clears cache flags for
			// whatever IDs it holds then.
			mPreloadEffectID=effectIDList;
			for(int i =0; i < effectIDList.Count; i++)
			{
				GameEffectMgr.Instance.Preload(effectIDList[i]);
			}
		}
		
		public void ReleasePreload()
		{
			if(mPreLoadSlot != null)
			{
				for(int i =0; i < mPreLoadSlot.Count; i++)
				{
					AttachmentSlot as1 =  mPreLoadSlot[i];
					as1.OnDestroy();
				}
			}
			if(mPreloadEffectID != null)
			{
				for(int i =0; i < mPreloadEffectID.Count; i++)
				{
					GameEffectMgr.Instance.SetCache(mPreloadEffectID[i],false);
				}
			}
		}
	}
}
