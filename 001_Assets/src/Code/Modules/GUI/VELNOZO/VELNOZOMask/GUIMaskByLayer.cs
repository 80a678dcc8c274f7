/*
 * Masks a window by moving its whole hierarchy, root included, onto maskLayer, and on unmask puts
 * each object back on its own earlier layer. Two parallel lists keep each object and its original
 * layer at the same index.
 */
namespace VELNOZO
{
    using System.Collections.Generic;
    using UnityEngine;

    public class GUIMaskByLayer : GUIMaskBase
    {
        /// <summary>
        /// Layer number given to every masked object; each instance can set its own in the
        /// Inspector.
        /// </summary>
        public int maskLayer = 0x15;
        protected List<GameObject> maskGoList = new List<GameObject>();
        protected List<int> maskGoLayerList = new List<int>();

        public override int MaskWindow(int typeVal)
        {
            int num = 0;
            if (this.IsContainCurrentType(typeVal) && this.CheckState(true))
            {
                this.maskGoList.Clear();
                this.maskGoLayerList.Clear();
                // Walks every Transform so that each GameObject in the tree, at any depth, is
                // moved, because layers are per object and not inherited.
                Transform[] componentsInChildren = base.gameObject.GetComponentsInChildren<Transform>();
                if (componentsInChildren != null)
                {
                    for (int i = 0; i < componentsInChildren.Length; i++)
                    {
                        if (componentsInChildren[i] != null)
                        {
                            this.maskGoList.Add(componentsInChildren[i].gameObject);
                            this.maskGoLayerList.Add(componentsInChildren[i].gameObject.layer);
                            componentsInChildren[i].gameObject.layer = this.maskLayer;
                        }
                    }
                }
                num = (int)this.windowType;
            }
            return num;
        }

        public override void UnMaskWindow(int typeVal)
        {
            if (this.IsContainCurrentType(typeVal) && this.CheckState(false))
            {
                if (this.maskGoList != null)
                {
                    for (int i = 0; i < this.maskGoList.Count; i++)
                    {
                        // Objects destroyed while masked are skipped, and their stored layers are
                        // discarded when the lists are cleared below.
                        if (this.maskGoList[i] != null)
                        {
                            this.maskGoList[i].layer = this.maskGoLayerList[i];
                        }
                    }
                }
                this.maskGoList.Clear();
                this.maskGoLayerList.Clear();
            }
        }
    }
}
