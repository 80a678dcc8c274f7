/*
 * Swaps a skinned mesh renderer between numbered material groups and can undo the swaps in reverse
 * order. Change pushes the current group id before applying the new one, and Restore pops and
 * reapplies it, so from id 0, Change(2), Change(5), Restore, Restore ends back at 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using AdvancedInspector;
using ConfigData;

using GameCore;
using UnityCommon;

namespace GameState.Effect
{
    [Serializable]
    public class MaterialGroup
    {
        [Descriptor("id")]
        public int id;
        [Descriptor("材质列表")]
        public Material[] materials;
    }

    public class MaterialSwitcher : MonoBehaviour
    {
        [Descriptor("材质组ID")]
        public int mMaterialID;
        [Descriptor("Renderer")]
        public SkinnedMeshRenderer mRenderer;
        [Descriptor("材质组列表")]
        [SerializeField]
        public List<MaterialGroup> mMaterialGroup = new List<MaterialGroup>();
        private Stack<int> mMaterialIDStack = new Stack<int>();

        public MaterialSwitcher()
            : base()
        {
        }

        public void Awake()
        {
        }

        public void Change(int id)
        {
            // Asking for the current id does nothing and pushes nothing, so one Restore undoes
            // exactly one real switch.
            if (mMaterialID == id)
                return;
            mMaterialIDStack.Push(mMaterialID);
            mMaterialID = id;
            _Change(id);
        }

        private void _Change(int id)
        {
            if (id >= 0)
            {
                for(int i = 0; i < mMaterialGroup.Count; i++)
                {
                    MaterialGroup mg = mMaterialGroup[i];
                    // There is no break, so if several groups share an id the last match wins;
                    // with no match, or a negative id, the renderer keeps its materials even
                    // though mMaterialID has already changed.
                    if (mg.id == id)
                    {
                        mRenderer.materials = mg.materials;
                    }
                }
            }
        }

        public void Restore()
        {
            if (mMaterialIDStack.Count > 0)
            {
                int id = mMaterialIDStack.Pop();
                mMaterialID = id;
                _Change(id);
            }
        }
    }

}
