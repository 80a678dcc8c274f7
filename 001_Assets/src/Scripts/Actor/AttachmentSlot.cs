/*
 * Manages one body-part attachment of a model built by ActorModelBuilder, as a small lifecycle
 * over AttachmentState. MarkActive swaps a freshly loaded object, and optionally a separate mesh
 * object, into the slot and despawns the pooled objects they replace. MarkInActive and MarkRemoved
 * tear the slot down, and MarkHide and MarkShow toggle it. Each active object registers a pose
 * with the builder's modelPoseMgr, and hasAddPoseConfig keeps each add paired with exactly one
 * remove. Renderer settings are remembered in fields and pushed to the object only while
 * IsGameObjectReady is true, and the slot also serves hard-point lookups for binding meshes.
 */
using UnityEngine;
using ActorAnimator;
using VCFramework;
using DataUtils;
using ArpgUpdate;

namespace ActorSystem
{
    public class AttachmentSlot : AttachmentSlotBase, IHardPointAccessor
    {
        public string BodyPartName;
        public eBodyParts BodyPartID;
        public AttachmentBehavior attachmentBehavior;
        public AttachmentBehavior mMeshAttachmentBehavior;
        /// <summary>
        /// Invoked with this slot by InvokeCreateCallback.
        /// </summary>
        public OnAttachmentSlotLoad FinishCallback;
        public OnAttachedEffectAllDone EffectDoneCallback;
        /// <summary>
        /// True while this slot's pose is registered with modelPoseMgr; it guards RefreshAddPose
        /// and RefreshRemovePose so repeated show, hide or activate calls never register or remove
        /// a pose twice.
        /// </summary>
        private bool hasAddPoseConfig;
        private bool m_preloadExtendAnimations;
        /// <summary>
        /// Remembered while no object is ready, so MarkActive can apply a disabled state to the
        /// next object that arrives.
        /// </summary>
        private bool mIsRenderEnable = true;

        public AttachmentSlot(
            ActorModelBuilder actorBuilder, 
            OnAttachmentSlotLoad cb, 
            eBodyParts partID, 
            string name, 
            bool isRenderEnable, 
            int rendererLayer, 
            int rendererLOD,
            bool preloadExtendAnimations
            )
        {
            mModelBuilder = actorBuilder;
            FinishCallback = cb;
            BodyPartName = name;
            BodyPartID = partID;
            mIsRenderEnable = isRenderEnable;
            m_RendererLayer = rendererLayer;
            m_rendererLOD = rendererLOD;
            m_preloadExtendAnimations = preloadExtendAnimations;
        }

        public Transform transform { get; protected set; }

		public eRenderBody IsRenderBody{
			get{
				if(IsGameObjectReady){
					// Reports eNone until an object is ready.
					return attachmentBehavior.IsRenderBody;
				}
				return eRenderBody.eNone;
			}
		}

		public string assetbundleName{
			get{
				// This getter and GetID, GetHideOther and GetHPName throw NullReferenceException
				// once MarkRemoved has cleared attachmentConfig.
				return attachmentConfig.GetABName();
			}
		}

        public int GetID()
        {
            return attachmentConfig.GetID();
        }

        public string GetHideOther()
        {
            return attachmentConfig.GetHideOther();
        }

        public string GetHPName()
        {
            return attachmentConfig.GetHPName();
        }

        protected override void InvokeCreateCallback()
        {
            FinishCallback.Invoke(this);
        }

        public void MarkInActive()
        {
            // Pending loads are cancelled and effects destroyed before the object goes, so no late
            // load lands on a slot being cleared.
            CleanupLoading(true);
            DestroyEffects();
            state = AttachmentState.eInActive;

            if (attachmentBehavior != null)
            {
                // The pose is removed while attachmentBehavior is still set, because
                // RefreshRemovePose reads its priority and skips when it is null. Relation nodes
                // are reset before the object returns to the pool.
                RefreshRemovePose();
                attachmentBehavior.ResetRelationNode();
                attachmentBehavior.GetComponent<PoolSystem.PooledAsset>().Despawn();
                attachmentBehavior = null;
            }

            if (mMeshAttachmentBehavior != null)
            {
                mMeshAttachmentBehavior.GetComponent<PoolSystem.PooledAsset>().Despawn();
                mMeshAttachmentBehavior = null;
            }

            // With these cleared, the setters only record values until the next MarkActive.
            transform = null;
            gameObject = null;
            IsGameObjectReady = false;
        }

        
        public void MarkRemoved()
        {
            // The animator check must come before MarkInActive, which nulls attachmentBehavior and
            // would hide the _needControlAnimator flag; this pairs with AddAnimatorSlot in
            // MarkActive.
            if (attachmentBehavior != null && attachmentBehavior._needControlAnimator)
            {
                mModelBuilder.RemoveAnimatorSlot(this);
            }
            MarkInActive();
            // Set after MarkInActive has stored eInActive, so a removed slot ends in eNone with no
            // config while an inactive one keeps its config.
            state = AttachmentState.eNone;
            attachmentConfig = null;
        }

        public void MarkActive(OnReparent reparentCallback = null)
        {
            DestroyEffects();

            // The object swap runs only when a new object finished loading; otherwise only the
            // mesh step below runs.
            if (mLoadedGameObject != null)
            {
                var temp = mLoadedGameObject.GetComponent<AttachmentBehavior>();
                temp.CacheChildTransform();

                if (attachmentBehavior != null)
                {
                    if (mMeshAttachmentBehavior != null)
                    {
                        // The old behavior's RendererArray pointed at the mesh object's renderers
                        // (see BindMeshToBone), so it is cleared before that mesh object goes back
                        // to the pool.
                        attachmentBehavior.RendererArray = null;
                        mMeshAttachmentBehavior.GetComponent<PoolSystem.PooledAsset>().Despawn();
                        mMeshAttachmentBehavior = null;
                    }

                    if (reparentCallback != null)
                    {
                        // The new behavior is swapped in briefly with the ready flag set, so that
                        // GetHardPoint calls made by the callback resolve against the new object.
                        // The old one is then restored so the steps below tear down the right
                        // object.
                        var temp1 = attachmentBehavior;
                        attachmentBehavior = temp;
                        IsGameObjectReady = true;
                        reparentCallback.Invoke(this);
                        IsGameObjectReady = false;
                        attachmentBehavior = temp1;
                    }

                    // The pose is removed while the old behavior is current, so the priority
                    // passed to RemovePose matches the one that was registered.
                    RefreshRemovePose();
                    attachmentBehavior.ResetRelationNode();
                    attachmentBehavior.GetComponent<PoolSystem.PooledAsset>().Despawn();
                    attachmentBehavior = null;
                }

                gameObject = mLoadedGameObject;
                transform = gameObject.transform;
                attachmentBehavior = temp;
                mLoadedGameObject = null;
                // Only a disabled state is pushed; when rendering is enabled the new object is
                // left as it came from the pool.
                if (!mIsRenderEnable) attachmentBehavior.SetRendererEnable(mIsRenderEnable);

                if (attachmentBehavior._needControlAnimator)
                {
                    mActorAnimCtr = gameObject.GetComponent<ActorAnimControl>();
                    // Extended animations are preloaded only when the flag was set before this
                    // activation.
                    if (m_preloadExtendAnimations) mActorAnimCtr.PreloadExtendAnimations();
                    mModelBuilder.AddAnimatorSlot(this);
                }

                RefreshAddPose();
            }

            GameObject mOldObj = null;
            bool isBindMesh = false;
            // The mesh step also runs without a new object and then parents the mesh under the
            // current transform; false keeps the mesh's local pose.
            if (mLoadedMeshObject != null)
            {
                mOldObj = mLoadedMeshObject;
                if (mMeshAttachmentBehavior != null)
                {
                    mMeshAttachmentBehavior.GetComponent<PoolSystem.PooledAsset>().Despawn();
                    mMeshAttachmentBehavior = null;
                }

                mMeshAttachmentBehavior = mLoadedMeshObject.GetComponent<AttachmentBehavior>();
                if (mMeshAttachmentBehavior == null)
                    Debug.LogErrorFormat("模型必须挂载脚本 AttachmentBehavior on {0}", mLoadedMeshObject.name);

                mLoadedMeshObject.transform.SetParent(transform, false);
                mLoadedMeshObject = null;
                isBindMesh = true;
            }

            RefreshProperty(gameObject, mOldObj);
            state = AttachmentState.eActive;
            IsGameObjectReady = true;
            // Binding runs after IsGameObjectReady is set, since GetHardPoint on this slot returns
            // false before that.
            if (isBindMesh)
                mMeshAttachmentBehavior.BindMeshToBone(this);
        }

        public void MarkHide()
        {
            // Hiding only applies from eActive and drops the pose, so a hidden part no longer
            // affects the actor's animator pose.
            if (state == AttachmentState.eActive)
            {
                RefreshRemovePose();
                state = AttachmentState.eHide;
                attachmentBehavior.SetActiveObj(false);
            }
        }

        public void MarkShow()
        {
            // Showing an already active slot re-enables the object, while the hasAddPoseConfig
            // guard stops the pose being added twice.
            if (state == AttachmentState.eActive || state == AttachmentState.eHide)
            {
                state = AttachmentState.eActive;
                attachmentBehavior.SetActiveObj(true);
                RefreshAddPose();
            }
        }


        internal void RefreshAddPose()
        {
            if (attachmentBehavior != null && !hasAddPoseConfig)
            {
                hasAddPoseConfig = true;
                // AddPose reports whether the pose set changed, and only then is the animator pose
                // flushed.
                bool refresh = mModelBuilder.modelPoseMgr.AddPose(attachmentBehavior.mPriority, attachmentBehavior.mPoseID, attachmentBehavior.mHeightOffset);
                if (refresh)
                {
                    mModelBuilder.FlushActorAnimtorPose();
                }
            }
        }
        internal void RefreshRemovePose()
        {
            if (attachmentBehavior != null && hasAddPoseConfig)
            {
                hasAddPoseConfig = false;
                // Poses are removed by priority alone, so each registered priority identifies one
                // slot's pose.
                bool refresh = mModelBuilder.modelPoseMgr.RemovePose(attachmentBehavior.mPriority);
                if (refresh)
                {
                    mModelBuilder.FlushActorAnimtorPose();
                }
            }
        }

        public void SetMaskLayer(int layer)
        {
            // Stored even when no object is ready; when ready it is also applied at once.
            m_RendererLayer = layer;
            if (IsGameObjectReady)
            {
                attachmentBehavior.SetRendererLayer(layer);
            }
        }

        public void SetRendererEnable(bool enable)
        {
            mIsRenderEnable = enable;
            if (IsGameObjectReady)
            {
                attachmentBehavior.SetRendererEnable(enable);
            }
        }


        public void EnableRunTimeShadow(bool cast, bool recv)
        {
            // Unlike layer and render state, shadow and effect settings are not stored, so a call
            // made while no object is ready has no effect.
            if (IsGameObjectReady)
            {
                attachmentBehavior.EnableShadow(cast, recv);
            }
        }

        public void ShowEffect(EffectQuality quality)
        {
            if (IsGameObjectReady)
            {
                attachmentBehavior.ShowEffect(quality);
            }
        }

        public void SetupSlot(int layer, bool castShadow, bool recvShadow, EffectQuality quality)
        {
            if (IsGameObjectReady)
            {
                attachmentBehavior.EnableShadow(castShadow, recvShadow);
                attachmentBehavior.SetRendererLayer(layer);
                attachmentBehavior.ShowEffect(quality);
            }
        }

        //把mMeshAttachmentBehavior绑定到 bonePart
        public void BindMeshToBone(IHardPointAccessor boneMap)
        {
            if (mMeshAttachmentBehavior != null)
            {
                // With a separate mesh object, non-body parts bind to game objects and the body
                // part binds to bones. The main behavior then shares the mesh's renderers, so
                // renderer calls through it reach the mesh.
                if (BodyPartID != eBodyParts.eBody)
                {
                    mMeshAttachmentBehavior.BindMeshToGameObject(boneMap);
                }
                else
                {
                    mMeshAttachmentBehavior.BindMeshToBone(boneMap);
                }
                attachmentBehavior.RendererArray = mMeshAttachmentBehavior.RendererArray;
            }
            else if (attachmentBehavior != null)
            {
                // Without a mesh object, the main object binds its own meshes.
                attachmentBehavior.BindMeshToBone(boneMap);
            }
        }

        public void SetParent(Transform parent)
        {
            if (attachmentBehavior != null)
            {
                attachmentBehavior.ResetRelationNode();
            }
        }

        public int PoseID
        {
            get
            {
                // PoseID and HeightOffset both read 0 while no object is ready.
                if (IsGameObjectReady)
                {
                    return attachmentBehavior.mPoseID;
                }
                else return 0;
            }
        }

        public float HeightOffset
        {
            get
            {
                if (IsGameObjectReady)
                {
                    return attachmentBehavior.mHeightOffset;
                }
                else return 0;
            }
        }


        public void OnDestroy()
        {
            // Full teardown: effects, pending loaded objects and all loaders are released before
            // the active objects are despawned. Unlike MarkInActive and MarkRemoved, it does not
            // remove a registered pose or the animator slot.
            DestroyEffects();
            DestroyLoaded();

            if (m_modelLoader != null)
            {
                m_modelLoader.Destroy();
                m_modelLoader = null;
            }
            if (m_meshLoader != null)
            {
                m_meshLoader.Destroy();
                m_meshLoader = null;
            }
            if (m_materialLoader != null)
            {
                // The material loader is disposed, while the model and mesh loaders are destroyed.
                m_materialLoader.Dispose();
                m_materialLoader = null;
            }

            if (attachmentBehavior != null)
            {
                attachmentBehavior.ResetRelationNode();
                attachmentBehavior.GetComponent<PoolSystem.PooledAsset>().Despawn();
                attachmentBehavior = null;
            }

            if (mMeshAttachmentBehavior != null)
            {
                mMeshAttachmentBehavior.GetComponent<PoolSystem.PooledAsset>().Despawn();
                mMeshAttachmentBehavior = null;
            }
        }

        #region IHardPointAccessor 接口
        public bool GetHardPoint(string name, out Transform node,  bool findAll, bool logError)
        {
            // Lookups fail with a null node until an object is active.
            if (!IsGameObjectReady)
            {
                node = null;
                return false;
            }
            return attachmentBehavior.GetHardPoint(name, out node, logError);
        }

        #endregion

        public void SetPreloadExtendAnimations(bool flag)
        {
            // Takes effect at the next MarkActive that brings in an animator-controlled object.
            m_preloadExtendAnimations = flag;
        }
    }
}
