/*
 * Animates one material property of a renderer, either a color or a float, between a source and a
 * destination value. Call DOIntialize first to resolve the property ID and, when a replacement
 * shader is set, to remember the shared material; GetDefaultNameHashValue reads the default value
 * from the shared material. DOPrepare then applies the shader and keyword to the renderer's
 * instanced material and fixes both ends of the lerp, DOChange is driven with t, and DODefault
 * puts the renderer back.
 */
using UnityEngine;

namespace Common
{
    [System.Serializable]
    public class RendererRuntimeProperty
    {
        /// <summary>
        /// Chooses where DOPrepare takes the start value: Material reads the current value off the
        /// instanced material, so a new run continues from wherever the last one stopped; Input
        /// starts from the stored default.
        /// </summary>
        public enum eValueSource
        {
            Material,
            Input,
        }

        public Renderer m_renderer;
        public Shader m_shader;
        /// <summary>
        /// Also used directly by name in GetDefaultNameHashValue, so that method does not depend on
        /// DOIntialize having set m_nameHash.
        /// </summary>
        public string m_nameHashString;
        public string m_keyword;
        public eValueSource m_valueSource;

        protected int m_nameHash;
        protected Material m_defaultMaterial;

        public virtual void GetDefaultNameHashValue()
        {
        }
        public virtual void DOIntialize()
        {
            // Every get and set by ID in the subclasses relies on this hash, so DOIntialize must
            // run before DOPrepare, DOChange or DODefault.
            m_nameHash = Shader.PropertyToID(m_nameHashString);

            if (null != m_shader)
            {
                // Saved only when a shader swap will happen, because DODefault restores it only in
                // that case.
                m_defaultMaterial = m_renderer.sharedMaterial;
            }
        }
        public virtual void DODefault()
        {
            // The subclasses override DODefault and DOPrepare without calling these base versions,
            // so they never toggle renderer.enabled.
            m_renderer.enabled = true;
        }
        public virtual void DOChange(float t)
        {
        }
        public virtual void DOPrepare(bool change)
        {
            m_renderer.enabled = false;
        }
    }


    [System.Serializable]
    public class RendererRuntimeColor : RendererRuntimeProperty
    {
        public Color m_nameHashColor;

        public Color m_nameHashDefaultSrcColor;

        protected Color m_nameHashSrcColor;
        protected Color m_nameHashDstColor;

        public override void GetDefaultNameHashValue()
        {
            m_nameHashDefaultSrcColor = m_renderer.sharedMaterial.GetColor(m_nameHashString);
        }

        public override void DODefault()
        {
            // The shader case takes precedence: restoring the saved shared material replaces the
            // instanced copy, which also discards any keyword or value set on that copy.
            if (null != m_shader)
            {
                m_renderer.sharedMaterial = m_defaultMaterial;
            }
            else if (!string.IsNullOrEmpty(m_keyword))
            {
                m_renderer.material.DisableKeyword(m_keyword);
            }
            else
            {
                m_renderer.material.SetColor(m_nameHash, m_nameHashDefaultSrcColor);
            } 
        }

        public override void DOChange(float t)
        {   
            // Color.Lerp clamps t to 0..1, so with a black source, a white destination and t 0.5
            // the property becomes mid grey.
            m_renderer.material.SetColor(m_nameHash, Color.Lerp(m_nameHashSrcColor, m_nameHashDstColor, t));
        }

        public override void DOPrepare(bool change)
        {
            if (null != m_shader)
            {
                m_renderer.material.shader = m_shader;
            }

            if (!string.IsNullOrEmpty(m_keyword))
            {
                m_renderer.material.EnableKeyword(m_keyword);
            }

            if (eValueSource.Input == m_valueSource)
            {
                m_nameHashSrcColor = m_nameHashDefaultSrcColor;
            }
            else
            {
                m_nameHashSrcColor = m_renderer.material.GetColor(m_nameHash);
            }

            // True moves toward the configured target value; false moves back toward the stored
            // default.
            if (change)
            {
                m_nameHashDstColor = m_nameHashColor;
            }
            else
            {
                m_nameHashDstColor = m_nameHashDefaultSrcColor;
            }
        }
    }

    [System.Serializable]
    public class RendererRuntimeFloat : RendererRuntimeProperty
    {
        public float m_nameHashFloat;

        public float m_nameHashDefaultSrcFloat;

        protected float m_nameHashSrcFloat;
        protected float m_nameHashDstFloat;

        public override void GetDefaultNameHashValue()
        {
            m_nameHashDefaultSrcFloat = m_renderer.sharedMaterial.GetFloat(m_nameHashString);
        }

        public override void DODefault()
        {
            if (null != m_shader)
            {
                m_renderer.sharedMaterial = m_defaultMaterial;
            }
            else if (!string.IsNullOrEmpty(m_keyword))
            {
                m_renderer.material.DisableKeyword(m_keyword);
            }
            else
            {
                m_renderer.material.SetFloat(m_nameHash, m_nameHashDefaultSrcFloat);
            }
        }

        public override void DOChange(float t)
        {
            // With a source of 2, a destination of 6 and t 0.25 the property becomes 3; Mathf.Lerp
            // clamps any t outside 0..1.
            m_renderer.material.SetFloat(m_nameHash, Mathf.Lerp(m_nameHashSrcFloat, m_nameHashDstFloat, t));
        }

        public override void DOPrepare(bool change)
        {
            if (null != m_shader)
            {
                m_renderer.material.shader = m_shader;
            }

            if (!string.IsNullOrEmpty(m_keyword))
            {
                m_renderer.material.EnableKeyword(m_keyword);
            }

            if (eValueSource.Input == m_valueSource)
            {
                m_nameHashSrcFloat = m_nameHashDefaultSrcFloat;
            }
            else
            {
                m_nameHashSrcFloat = m_renderer.material.GetFloat(m_nameHash);
            }

            if (change)
            {
                m_nameHashDstFloat = m_nameHashFloat;
            }
            else
            {
                m_nameHashDstFloat = m_nameHashDefaultSrcFloat;
            }
        }
    }
}
