/*
 * Binds a skinned mesh's root bone and bone list to transforms looked up through a hard-point
 * accessor, once per spawn. Both public bind entry points call the same routine. It resolves the
 * root and then each bone in order, and it assigns them and sets the bound flag only when every
 * lookup succeeds. Despawning clears the bones and the flag, so the next bind runs again.
 */
using UnityEngine;
namespace ActorSystem
{
    public class AttachmentSkinBehavior : AttachmentBehavior
    {
        public SkinnedMeshRenderer _skinedMeshRender;
        public RenderBoneInfo _boneInfo;
		
        protected bool m_hasBound = false;

        public override void BindMeshToBone(IHardPointAccessor boneDict)
        {
            DOBindMeshToBone(boneDict);
        }

        protected void DOBindMeshToBone(IHardPointAccessor boneMap)
        {
            if (m_hasBound)
                return;
            
            if (_skinedMeshRender != null)
            {
                Transform rootBone = null;
                // A failed lookup clears the renderer's bones and root and returns with the flag
                // still false, so a later bind call retries from the start.
                if (boneMap.GetHardPoint(_boneInfo.rootBone, out rootBone, false, true) == false)
                {
                    _skinedMeshRender.bones = null;
                    _skinedMeshRender.rootBone = null;
                    return;
                }

                // Slot i holds the transform for entry i of the bone info list, which keeps the
                // order the mesh expects.
                Transform[] files = new Transform[_boneInfo.bones.Count];
                for (int i = 0; i < _boneInfo.bones.Count; ++i)
                {
                    Transform it = null;
                    if (boneMap.GetHardPoint(_boneInfo.bones[i], out it, false, true) == false)
                    {
                        _skinedMeshRender.bones = null;
                        _skinedMeshRender.rootBone = null;
                        return;
                    }
                    else
                        files[i] = it;
                }

                _skinedMeshRender.rootBone = rootBone;
                _skinedMeshRender.bones = files;

                m_hasBound = true;
            }
            else
                Debug.Log("Empty _skinedMeshRender");
        }

        public override void BindMeshToGameObject(IHardPointAccessor boneMap)
        {
            DOBindMeshToBone(boneMap);
        }

        protected override void Awake()
        {
        }

        public override void OnDespawn()
        {
            _skinedMeshRender.rootBone = null;
            _skinedMeshRender.bones = null;
            m_hasBound = false;
        }
    }
}
