/*
 * Plays an effect by EffectID and attaches it to a GameObject taken from shared variable slot 3,
 * extending the base effect action whose slots 0 to 2 hold the handle, id and GUID. OnStart stores
 * the new effect's handle in slot 0 and parents the effect under the target or one of its named
 * children. With needRemove, it also registers the handle with StorySystem. Delayed removal and
 * removal at runner completion come from the base class.
 */
using UnityEngine;
using GameLogic;
using NetWorkUnit;
using GameState;
using GameCore;
using RawParam;
using ConfigData;
using GameEffects;
using UnityCommon;
using System;

namespace ActionSystem
{
    //-------------------------------------------------------------------
    public class PlayEffectOnGameObjectAction : PlayEffectBaseAction
    {
        protected GameObject InputGameObject
        {
            get
            {
                return GetSharedVariable<GameObject>(3);
            }
            set
            {
                SetSharedVariable(3, value);
            }
        }
        //-------------------------------------------------------------------
        public override ActionType typeid
        {
            get
            {
                return ActionType.PlayEffectOnGameObject;
            }
        }
		public bool needRemove = false;

        //-------------------------------------------------------------------
        public override void ReadActionData(ActionData data)
        {
            base.ReadActionData(data);
			// Read after every base field, so it comes last in this action's data.
			needRemove = data.ReadBool();
        }

        //-------------------------------------------------------------------
        public override void OnStart()
        {
            RemoveTimePassed = 0.0f;
            EffectObjectBase paticleEffect = SharedSingletonBehaviour<GameEffectMgr>.Instance.PlayEffect(EffectID, (byte)EffectLODLevel, 0, eParticleLifeEndEvent.eDestroy, null, true, AssetBundleBuilder.eABLoadPriority.eMid);
            if (paticleEffect != null)
            {
                EffectHandle = paticleEffect.Handle;
                AttachEffect(paticleEffect, InputGameObject);
				if( needRemove == true )
                	Framework.StorySystem.Instance.AddEffectID(paticleEffect.Handle);          
            }
        }
        //-------------------------------------------------------------------
        protected void AttachEffect(EffectObjectBase effect, GameObject go)
        {
            // Unity's object truth test fails for null and destroyed objects; in that case the
            // effect stays wherever PlayEffect left it.
            if (go)
            {
                Transform effTransform = effect.transform;
                Vector3 effPos = Position;
                // An exact zero Position means no explicit placement.
                if (!effPos.Equals(Vector3.zero))
                {
                    effTransform.position = effPos;
                }

                string hp = EffectHPName;
                if (String.IsNullOrEmpty(hp))
                {
                    // worldPositionStays false keeps the effect's local position, rotation and
                    // scale rather than its world placement.
                    effTransform.SetParent(go.transform, false);
                }
                else
                {
                    // Transform.Find matches a direct child name or a slash-separated path; when
                    // nothing matches, the effect does not get this parent.
                    Transform findNode = go.transform.Find(hp);
                    if (findNode != null)
                    {
                        effTransform.SetParent(findNode.transform, false);
                    }
                }
            }
        }

    };
};
