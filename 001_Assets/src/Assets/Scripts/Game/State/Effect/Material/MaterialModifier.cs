/*
 * Base for state effects that temporarily change a creature's body materials. It holds the
 * duration, the replacement shader and two parallel lists of materials and the shaders they had
 * before. Subclasses fill the lists in OnStart, and that only happens for a positive duration, so
 * SetParams must come first. OnStop puts the saved shaders back through DOEnd and drops all
 * references.
 */
using GameLogic;
using UnityEngine;
using ActorSystem;
using CustomShaders;
using System.Collections.Generic;

namespace GameState.Effect
{
    /// <summary>
    /// 材质状态修改器
    /// </summary>
    public abstract class MaterialModifier : StateEffectBase
    {
        protected float _duration;

        protected Shader _thisShader;

        protected List<Shader> m_oldShader = new List<Shader>();

        protected List<Material> _materials = new List<Material>();

        protected Actor _actor;

        /// <summary>
        /// Every material modifier reports this same slot ID, and assignments to it are ignored.
        /// </summary>
        public override int slotID { get { return 1001; } set { } }

        public override bool needUpdate
        {
            get { return true; }
        }

        public override void OnStart(Creature c)
        {
            mCreature = c;
            mIsRunning = true;
            _actor = c.actor;
        }

        public virtual void SetParams(float duration)
        {
            _duration = duration;
        }

        public override void OnStop()
        {
            DOEnd();
            base.OnStop();
        }

        protected virtual void DOEnd()
        {
            if (_materials.Count > 0)
            {
                for (int i = 0; i < _materials.Count; i++)
                {
                    Material mat = _materials[i];
                    if (mat == null)
                    {
                        continue;
                    }

                    // Relies on index i matching in both lists, so each material must have its
                    // original shader added at the same position.
                    _materials[i].shader = m_oldShader[i];
                }
                _materials.Clear();
            }
            m_oldShader.Clear();
            _thisShader = null;
            _actor = null;
        }
    }
}
