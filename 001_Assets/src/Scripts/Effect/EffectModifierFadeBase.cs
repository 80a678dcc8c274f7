/*
 * Base for the fade modifiers. On Awake it gathers the Renderers below the object and records, for
 * each material slot, which color property to fade and its start and end colors; it then disables
 * itself until Play. Subclasses drive the fade by calling UpdateRender with a factor t, and switch
 * all renderers on or off with OnRenderersShow and OnRenderersHide. Each renderer keeps one
 * MaterialPropertyBlock, stored at the same index in m_MaterialColorInfoList as the renderer in
 * m_Renderers, so colors change without editing the shared materials.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityCommon;
using CustomShaders;

namespace GameState.Effect
{
    public class EffectModifierFadeBase : MonoBehaviour, IEffectModifier
    {
        public int ModifierId { get; set; }

        protected Renderer[] m_Renderers;
        protected MaterialPropertyBlockColorData[] m_MaterialColorInfoList;

        protected float m_TimePassed;


        protected virtual void Awake()
        {
            // GetComponentsInChildren also returns a Renderer on this object itself. The array is
            // captured once, here in Awake.
            m_Renderers = this.GetComponentsInChildren<Renderer>();
            m_MaterialColorInfoList = new MaterialPropertyBlockColorData[m_Renderers.Length];
            InitMaterialInfo();
            // Disabling here keeps the subclass update methods from running until Play sets
            // enabled.
            this.enabled = false;
        }

        public virtual void Stop()
        {
            if (!enabled)
            {
                return;
            }

            enabled = false;
        }


        public virtual void Play(int flag)
        {
            if (enabled)
            {
                return;
            }

            enabled = true;
        }

        private void GenMaterialInfos(Material material, List<ColorData> colorDataList)
        {
            ColorData data;
            data = new ColorData();
            // _TintColor is preferred over _Color. A material with neither property adds no entry
            // and is not faded.
            if (material.HasProperty(ShaderHelper._TintColor))
            {
                data.nameId = ShaderHelper._TintColor;
            }
            else if (material.HasProperty(ShaderHelper._Color))
            {
                data.nameId = ShaderHelper._Color;
            }
            else
            {
                
                return;
            }
            Color c = material.GetColor(data.nameId);
            // Example: a color of (1, 0.5, 0, 0.8) gives start (1, 0.5, 0, 0) and end (1, 0.5, 0,
            // 0.8), which is a pure alpha fade. A color with alpha 0 instead fades from opaque
            // black to that color.
            if (c.a < float.Epsilon)
            {
                data.startColor = Color.black;
                data.endColor = c;
            }
            else
            {
                data.startColor = c;
                data.endColor = c;
                data.startColor.a = 0;
            }

            colorDataList.Add(data);
        }

        private void InitMaterialInfo()
        {
            UpdateMaterialInfo();
        }

        private void UpdateMaterialInfo()
        {
            for (int i = 0; i < m_Renderers.Length; ++i)
            {
                Renderer renderer = m_Renderers[i];
                MaterialPropertyBlock block = new MaterialPropertyBlock();
                // The block starts as a copy of what the renderer already has set, so existing
                // per-renderer overrides are carried along when it is set back.
                renderer.GetPropertyBlock(block);
                MaterialPropertyBlockColorData materialColorInfo = new MaterialPropertyBlockColorData();
                materialColorInfo.materialPropertyBlock = block;
                m_MaterialColorInfoList[i] = materialColorInfo;

                List<ColorData> colorDataList = new List<ColorData>();
                // Null material slots are skipped, so colorData may be shorter than the material
                // list or even empty. An empty array makes UpdateRender leave that renderer alone.
                for (int index = 0; index < renderer.sharedMaterials.Length; ++index)
                {
                    Material m = renderer.sharedMaterials[index];
                    if (m == null)
                    {
                        continue;
                    }
                    GenMaterialInfos(m, colorDataList);
                }
                renderer.GetPropertyBlock(materialColorInfo.materialPropertyBlock);
                materialColorInfo.colorData = colorDataList.ToArray();
            }
        }

        protected void OnRenderersShow()
        {
            for (int i = 0; i < m_Renderers.Length; ++i)
            {
                var renderer = m_Renderers[i];
                renderer.enabled = true;
            }
        }

        protected void OnRenderersHide()
        {
            for (int i = 0; i < m_Renderers.Length; ++i)
            {
                var renderer = m_Renderers[i];
                renderer.enabled = false;
            }
        }

        protected virtual void UpdateRender(float t)
        {
            for (int i = 0; i < m_Renderers.Length; ++i)
            {
                Renderer renderer = m_Renderers[i];
                MaterialPropertyBlockColorData materialInfo = m_MaterialColorInfoList[i];
                for (int j = 0; j < materialInfo.colorData.Length; ++j)
                {
                    ColorData colorData = materialInfo.colorData[j];
                    // Each color entry of a renderer is handed the same block and t, and the block
                    // is set back on the renderer after each entry.
                    colorData.Lerp(materialInfo.materialPropertyBlock, t);
                    renderer.SetPropertyBlock(materialInfo.materialPropertyBlock);
                }
            }
        }
    }
}
