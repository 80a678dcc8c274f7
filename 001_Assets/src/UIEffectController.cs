/*
 * Lazily creates one shared controller that prepares loaded effect objects for display on the UI
 * effect layer. On construction it loads a config table that maps original shader names to
 * replacement shaders. DoAction hooks CreateAction as an effect's load callback. When that
 * callback runs, CreateAction sets the object's depth, adds a UIEffectMark, moves the object and
 * its children to the effect layer and swaps mapped shaders. The original layers and shaders are
 * handed to the mark so they can be put back later.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ActorSystem
{
    /// <summary>
    /// UI Effect 管理器
    /// </summary>
    public class UIEffectController
    {
        private static UIEffectController mInstance = null; 
        private int effectLayer = (int)GameLayer.UIEffectLayer;
        private float maxZOffset;
        /// <summary>
        /// Keyed by the name of the shader a material starts with; each value is the shader that
        /// replaces it. The map is filled once, in ReadConfig.
        /// </summary>
        private Dictionary<string, Shader> shaderDic;
        private UIEffectController() 
        {
            effectLayer = (int)GameLayer.UIEffectLayer;
            shaderDic = new Dictionary<string, Shader>();
            ReadConfig();
        }
        public static UIEffectController Instance
        {
            get 
            {
                // Created on first access, so the config table is read then rather than at
                // startup.
                if (null == mInstance)
                {
                    mInstance = new UIEffectController();
                }
                return mInstance;
            }
        }

        private void ReadConfig()
        {
            ConfigData.RawDataIntDictionary<ConfigData.uishaderreplayconfig> tmpRawDataIntDictionary
                            = new ConfigData.RawDataIntDictionary<ConfigData.uishaderreplayconfig>("config/rawdata/uishaderreplayconfig",
                                                                     ConfigData.uishaderreplayconfig.MAXKEY,
                                                                     ConfigData.uishaderreplayconfig.SPLITTER,
                                                                     ConfigData.uishaderreplayconfig.CRC);
            if (tmpRawDataIntDictionary != null)
            {
			    Dictionary<int, ConfigData.uishaderreplayconfig> dic = tmpRawDataIntDictionary.GetData();
                // Rows whose replacement shader cannot be found by either lookup are skipped, and
                // a later row with the same default name overwrites an earlier one.
                foreach (int key in dic.Keys)
                {
                    ConfigData.uishaderreplayconfig tmp = dic[key];
                    // The project's own shader registry is tried first, and Shader.Find is the
                    // fallback for the same name.
                    Shader replay = CustomShaders.ShaderManager.Find(tmp.replayKey);
                    if (null == replay)
                    {
                        replay = Shader.Find(tmp.replayKey);
                    }
                    if (null != replay)
                    {
                        shaderDic[tmp.defaultKey] = replay;
                    }
                }
            }
        }

        /// <summary>
        /// 设置Effect
        /// </summary>
        /// <param name="effect"></param>
        public void DoAction(GameEffects.EffectObject effect)
        {
            if(null != effect)
            {
                // This only registers the callback; the setup runs when the effect invokes it with
                // the loaded GameObject.
                effect.onAssetLoadFinishAction = CreateAction;
            }
        }

        /// <summary>
        /// 处理Action
        /// </summary>
        /// <param name="effect"></param>
        public void CreateAction(GameObject effect)
        {
            if (null != effect)
            {
                //设置特效位置
                effect.transform.localPosition = new Vector3(effect.transform.localPosition.x, effect.transform.localPosition.y, maxZOffset);
                // The mark is added before the next two calls because both of them hand the
                // originals they record to it.
                UIEffectMark checker = effect.AddComponent<UIEffectMark>();
                SetEffectLayer(effect, checker);
                ReplayEffectShader(effect, checker);
            }
        }

        private void SetEffectLayer(GameObject go, UIEffectMark checker)
        {
            go.layer = effectLayer;
            // GetComponentsInChildren returns go itself as well, but this overload skips inactive
            // children, so their layers are neither recorded nor changed.
            Transform[] particleSystems = go.GetComponentsInChildren<Transform>();
            if (null != particleSystems)
            {
                Dictionary<GameObject, int> defaultLayerDic = new Dictionary<GameObject, int>();
                for (int i = 0; i < particleSystems.Length; i++)
                {
                    // Each object's layer is stored before it is overwritten, so UIEffectMark can
                    // restore it.
                    defaultLayerDic[particleSystems[i].gameObject] = particleSystems[i].gameObject.layer;
                    particleSystems[i].gameObject.layer = effectLayer;
                }

                checker.SetDefaultLayer(defaultLayerDic);
            }
        }

       void ReplayEffectShader(GameObject go, UIEffectMark checker)
        {
            Renderer[] renders = go.GetComponentsInChildren<Renderer>();
            if (null != renders)
            {
                Dictionary<Material, Shader> dic = new Dictionary<Material, Shader>();
                for (int i = 0; i < renders.Length; i++)
                {
                    if (null != renders[i])
                    {
                        // Renderer.materials returns per-renderer material instances. The shader
                        // swap below therefore affects only this effect, and these are the
                        // instances UIEffectMark later destroys.
                        Material[] materials = renders[i].materials;
                        if (null != materials)
                        {
                            for (int j = 0; j < materials.Length; j++)
                            {
                                if (null != materials[j])
                                {
                                    string defalutKey = materials[j].shader.name;
                                    Shader defaultShader = null;
                                    // The lookup is by exact shader name. A material whose shader
                                    // name has a config row is switched and its old shader is
                                    // stored; any other name only logs a warning and is left as it
                                    // is.
                                    if (shaderDic.ContainsKey(defalutKey))
                                    {
                                        defaultShader = shaderDic[defalutKey];
                                    }
                                    if (null != defaultShader)
                                    {
                                        dic[materials[j]] = materials[j].shader;
                                        materials[j].shader = defaultShader;
                                    }
                                    else
                                    {
                                        Debug.LogWarningFormat("UI Effect Replay Warning,Want Replay Name:{0}", defalutKey);
                                    }
                                }
                            }
                        }
                    }
                }
                // The map is passed even when it is empty, so the mark always has a shader map
                // once this runs.
                checker.SetDefaultMaterialDic(dic);
            }
        }

        private void ReadRenderMaterial(GameObject go)
        {
            Renderer[] renders = go.GetComponentsInChildren<Renderer>();
            if (null != renders)
            {
                for (int i = 0; i < renders.Length; i++)
                {
                    if (null != renders[i])
                    {
                    }
                }
            }
        }

       
    }
}
