/*
 * Sits on a UI effect and remembers what UIEffectController changed: the earlier layer of each
 * object and the earlier shader of each material instance. ResetToDefaullt writes those values
 * back and then removes this component. Whenever the component is destroyed, OnDestroy destroys
 * the recorded material instances.
 */
using System.Collections.Generic;
using UnityEngine;
using AdvancedInspector;
namespace ActorSystem
{
    /// <summary>
    /// UIEffect 标记
    /// </summary>
    public class UIEffectMark : MonoBehaviour
    {
        /// <summary>
        /// 默认layer
        /// </summary>
        Dictionary<GameObject, int> defaultLayerDic;

        Dictionary<Material, Shader> defaultMatDic;

        #region Test

        /// <summary>
        /// Exposed in the inspector so the reset can be triggered by hand while testing.
        /// </summary>
        [Inspect, Descriptor(Name = "测试设置默认值")]
        private void TestReset()
        {
            ResetToDefaullt();
        }

        [Inspect]
        private void TestReadRenderMaterial()
        {
            ReadRenderMaterial(gameObject);
        }

        #endregion
        #region Base

        /// <summary>
        /// Destory
        /// </summary>
        void OnDestroy()
        {
            //销毁创建的Material
            DestoryScriptCreateAssets();
        }
        #endregion


        #region SetData

        public void SetDefaultLayer(Dictionary<GameObject, int> dic)
        {
            // Keeps the caller's dictionary itself rather than a copy, replacing any earlier one.
            this.defaultLayerDic = dic;
        }

        public void SetDefaultMaterialDic(Dictionary<Material,Shader> dic)
        {
            this.defaultMatDic = dic;
        }

        public void ResetToDefaullt()
        {
            ResetDefaultLayer();
            ResetDefaultMaterial();
            // Destroy removes only this component, and not until the end of the current frame;
            // OnDestroy then runs.
            Destroy(this);
        }

        private void ResetDefaultLayer()
        {
            // The field stays null until SetDefaultLayer is called, and in that case nothing is
            // restored.
            if (null != defaultLayerDic)
            {
                foreach (GameObject go in defaultLayerDic.Keys)
                {
                    go.layer = defaultLayerDic[go];
                }
            }
        }

        private void ResetDefaultMaterial()
        {
            if (null != defaultMatDic)
            {
                foreach (Material m in defaultMatDic.Keys)
                {
                    m.shader = defaultMatDic[m];
                }
            }
        }

        /// <summary>
        /// 读取Renderer的binding数据
        /// </summary>
        /// <param name="go"></param>
        private void ReadRenderMaterial(GameObject go)
        {
            Renderer[] renders = go.GetComponentsInChildren<Renderer>();
            if (null != renders)
            {
                for (int i = 0; i < renders.Length; i++)
                {
                    if (null != renders[i])
                    {
                        Material m = renders[i].material;
                    }
                }
            }
        }

        /// <summary>
        /// 销毁脚本构建的资源
        /// </summary>
        private void DestoryScriptCreateAssets()
        {
            if (null != defaultMatDic)
            {
                // Only the dictionary keys, the per-renderer material instances, are destroyed;
                // the stored shaders are left alone.
                var enumerable = defaultMatDic.Keys.GetEnumerator();
                Material m = null;
                while (enumerable.MoveNext())
                {
                    m = enumerable.Current;
                    if(null != m)
                    {
                        DestroyImmediate(m);
                    }
                    m = null;
                }
                // Clearing the field makes a second call do nothing.
                defaultMatDic = null;
            }
        }
        #endregion
    }
}
