using AdvancedInspector;
using UnityEngine;
using UnityEngine.Rendering;
using System;
using System.Collections.Generic;
using UnityEngine.Profiling;

namespace ActorSystem
{
    [Serializable]
    public class HangPointPair
    {
        public string parentName;
        public Vector3 position;
        public Vector3 rotaion;
        public string hpName;
    }

    [Serializable]
    public class HangNode
    {
        public string _hangName;
        public AttachmentBehavior _attachment;
    }

    [Serializable]
    public class HangEffect
    {
        public EffectQuality _quality;
        public int _effectID;
        public Transform _hangPosition;

        private GameEffects.EffectObject _effectObj;

        public void PlayEffect(int layer)
        {
            if (_effectObj == null)
            {
                _effectObj = UnityCommon.SharedSingletonBehaviour<GameEffects.GameEffectMgr>.Instance.PlayEffect(
                    _effectID, 1, layer, GameEffects.eParticleLifeEndEvent.eDestroy, null);
                if (_effectObj != null)
                {
                    _effectObj.transform.SetParent(_hangPosition, false);
                }
            }
        }
        
        public void DestroyEffect()
        {
            if (_effectObj != null)
            {
                UnityCommon.SharedSingletonBehaviour<GameEffects.GameEffectMgr>.Instance.ClearEffectHandle(_effectObj.Handle);
                _effectObj.DeleteSelf();
                _effectObj = null;
            }
        }
    }

    public class AttachmentBehavior : MonoBehaviour
    {
        [Inspect, DescriptorAttribute(Name="控制Animator"), Group("POSE参数")]
        public bool _needControlAnimator = false;

        [Inspect, DescriptorAttribute(Name = "POSEID"), Group("POSE参数")]
        public int mPoseID = 0;

        [Inspect, DescriptorAttribute(Name = "摄像机高度偏移"), Group("POSE参数")]
        public float mHeightOffset = 0.0f;

        [Inspect, DescriptorAttribute(Name = "优先级", Comment="-1 表示当前组件不参与POSE控制 0 表示为主体POSE的优先级"), Group("POSE参数")]
        public int mPriority = -1;

        [UnityEngine.SerializeField]
        [Inspect, DescriptorAttribute(Name = "组件Mesh对象,导出时设置"), Group("渲染对象配置")]
        public Renderer[] RendererArray;
        [Inspect, DescriptorAttribute(Name = "投射影子"), Group("渲染对象配置")]
        public bool mCastShadow = true;
        [Inspect, DescriptorAttribute(Name = "组件类型"), Group("渲染对象配置")]
        public eRenderBody IsRenderBody;

        [Inspect, DescriptorAttribute(Name = "组件身体类型"), Group("渲染对象配置")]
        public eBodyParts BodyPartID = eBodyParts.UNKNOWN;
        [Inspect, DescriptorAttribute(Name = "组件关联节点"), Group("渲染对象配置")]
        public HangNode[] _hangNodes;
        [Inspect, DescriptorAttribute(Name = "缓存骨骼"), Group("渲染对象配置")]
        public bool isCacheChildTransform = true;

        [HideInInspector]
        protected MaterialPropertyBlock[] _materialPropertyBlock = null;
        
        protected bool m_acquireEffectNode = false;
        protected bool m_hasEffectNode = true;
        protected Dictionary<string, Transform> m_HardPoints;

        public MaterialPropertyBlock[] GetMaterialPropertyBlock()
        {
            if (RendererArray != null && _materialPropertyBlock == null)
            {
                _materialPropertyBlock = new MaterialPropertyBlock[RendererArray.Length];
                for (int i = 0; i < _materialPropertyBlock.Length; i++)
                {
                    MaterialPropertyBlock materialProperty = new MaterialPropertyBlock();
                    _materialPropertyBlock[i] = materialProperty;
                }
            }
            return _materialPropertyBlock;
        }

        void SetEffectNodeLayer(int layer)
        {
            Renderer[] rendererArray = GetComponentsInChildren<Renderer>(true);
            for (int i = 0; i < rendererArray.Length; ++i)
            {
                rendererArray[i].gameObject.layer = layer;
            }
        }

        void SetEffectNodeEnable(bool enable)
        {
            Renderer[] rendererArray = GetComponentsInChildren<Renderer>(true);
            for (int i = 0; i < rendererArray.Length; ++i)
            {
                rendererArray[i].enabled = enable;
            }
        }

        protected virtual void Awake()
        {

        }

        void OnDestroy()
        {
            DestoryScriptCreateAssets();
        }
        public virtual void CacheChildTransform()
        {
            if (isCacheChildTransform && m_HardPoints != null) return;
            m_HardPoints = new Dictionary<string, Transform>();
            Transform[] childs = GetComponentsInChildren<Transform>(true);
            for (int i = 0; i < childs.Length; ++i)
            {
                Transform child = childs[i];
                if (false == m_HardPoints.ContainsKey(child.name))
                {
                    m_HardPoints.Add(child.name, child);
                }
            }
        }
        public bool GetHardPoint(string key, out Transform node, bool logError = true)
        {
            if (m_HardPoints == null)
            {
                node = null;
                return false;
            }
            if (m_HardPoints.TryGetValue(key, out node) == false)
            {
                return false;
            }
            return true;
        }

        public void ResetRelationNode()
        {
            if (_hangNodes != null)
            {
                for (int i = 0; i < _hangNodes.Length; i++)
                {
                    HangNode hang = _hangNodes[i];
                    if (hang._attachment == null)
                    {
                        Debug.LogErrorFormat("{0} _hangNodes {1} is Null", this.name, i);
                    }
                    else
                    {
                        hang._attachment.transform.SetParent(this.transform, false);
                    }
                }
            }
        }

        public void SetActiveObj(bool active)
        {
            this.gameObject.SetActive(active);
            if (_hangNodes != null)
            {
                for (int i = 0; i < _hangNodes.Length; i++)
                {
                    _hangNodes[i]._attachment.gameObject.SetActive(active);
                }
            }
        }

        public virtual void BindMeshToBone(IHardPointAccessor boneDict)
        {
            if (_hangNodes != null)
            {
                for (int i = 0; i < _hangNodes.Length; i++)
                {
                    HangNode hang = _hangNodes[i];
                    AttachmentBehavior curr = hang._attachment;
                    if (curr == null)
                    {
                        Debug.LogErrorFormat("{0} _hangNodes {1} is Null", this.name, i);
                    }
                    else
                    {
                        Transform target = null;
                        if (boneDict.GetHardPoint(hang._hangName, out target, true, true))
                        {
                            curr.transform.SetParent(target, false);
                        }
                        curr.BindMeshToBone(boneDict);
                    }
                }
            }
        }

        public virtual void BindMeshToGameObject(IHardPointAccessor bone)
        {
            
        }

        public void EnableShadow(bool cast, bool recv)
        {
            if (mCastShadow && RendererArray != null)
            {
                ShadowCastingMode castmode = cast ? ShadowCastingMode.On : ShadowCastingMode.Off;
                for (int i = 0; i < RendererArray.Length; ++i)
                {
                    if (RendererArray[i] == null) continue;
#if UNITY_EDITOR
                    if (RendererArray[i].enabled == false)
                        continue;
#endif
                    RendererArray[i].receiveShadows = recv;
                    RendererArray[i].shadowCastingMode = castmode;
                    if (cast)
                        RendererArray[i].gameObject.layer = SceneDefault.LAYER_SHADOWCAST;
                    else
                        RendererArray[i].gameObject.layer = SceneDefault.LAYER_ACTOR;
                }
            }
        }

        public void SetRendererLayer(int layer)
        {
            if (layer == SceneDefault.LAYER_SHADOWCAST)
            {
                if (!mCastShadow)
                {
                    layer = SceneDefault.LAYER_ACTOR;
                }

                SetEffectNodeLayer(SceneDefault.LAYER_ACTOR);
            }
            else
            {
                SetEffectNodeLayer(layer);
            }

            if (RendererArray != null)
            {
                for (int i = 0; i < RendererArray.Length; ++i)
                {
                    if (RendererArray[i] == null) continue;
                    RendererArray[i].gameObject.layer = layer;
                }
            }
        }

        public void SetRendererEnable(bool enable)
        {
            if (RendererArray != null)
            {
                for (int i = 0; i < RendererArray.Length; ++i)
                {
                    if (RendererArray[i] == null) continue;

                    RendererArray[i].enabled = enable;
                }
                SetEffectNodeEnable(enable);
            }
        }

        public void ShowEffect(EffectQuality quality)
        {
        }

        public void SetRenderOrder(string sortingLayerName, int order)
        {
            if (RendererArray != null)
            {
                for (int i = 0; i < RendererArray.Length; ++i)
                {
                    if (RendererArray[i] == null)
                        continue;
                    RendererArray[i].sortingLayerName = sortingLayerName;
                    RendererArray[i].sortingOrder = order;
                    RendererArray[i].sharedMaterial.SetInt("_ZWrite", 0);
                }
            }
        }

        public void AddScriptCreateAsset(UnityEngine.Object asset)
        {
        }

        private void DestoryScriptCreateAssets()
        {
        }

        public virtual void OnDespawn()
        {

        }
    }
}
