/*
 * Masks a window by moving each child Canvas's GameObject to layer 0x15 and turning off its
 * GraphicRaycaster, then on unmask restores each layer and each raycaster's earlier enabled flag.
 * Layers are kept in orgLayerList by canvas index and raycaster flags in casterDic by instance id,
 * so UnMaskWindow must walk the same currentMaskCanvas array that MaskWindow built.
 */
namespace VELNOZO
{
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.UI;

    public class GUIMaskCanvas : GUIMaskBase
    {
        protected const int outUILayer = 0x15;
        protected const int uiLayer = 5;
        public Canvas[] currentMaskCanvas;


        // 拖拽窗口不需要去更改状态
        private Dictionary<int, bool> casterDic = new Dictionary<int, bool>();
        private List<int> orgLayerList = new List<int>();

        public override int MaskWindow(int typeVal)
        {
            int num = 0;
            if (this.IsContainCurrentType(typeVal) && this.CheckState(true))
            {
                this.currentMaskCanvas = base.gameObject.GetComponentsInChildren<Canvas>();

                this.orgLayerList.Clear();
                casterDic.Clear();

                if (this.currentMaskCanvas != null)
                {
                    for (int i = 0; i < this.currentMaskCanvas.Length; i++)
                    {
                        this.orgLayerList.Add(this.currentMaskCanvas[i].gameObject.layer);
                        // Only each canvas's own GameObject changes layer; child objects without a
                        // Canvas keep theirs.
                        this.currentMaskCanvas[i].gameObject.layer = 0x15;

                        GraphicRaycaster component = this.currentMaskCanvas[i].gameObject.GetComponent<GraphicRaycaster>();
                        if (component != null)
                        {
                            // Keyed by instance id so that a raycaster that was already off stays
                            // off after unmask: a stored false means UnMaskWindow writes false
                            // back.
                            casterDic[component.GetInstanceID()] = component.enabled;
                            component.enabled = false;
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
                if (this.currentMaskCanvas != null)
                {
                    for (int i = 0; i < this.currentMaskCanvas.Length; i++)
                    {
                        // Skips canvases destroyed while masked, while orgLayerList is still read
                        // at the same index i, so the two stay aligned.
                        if (this.currentMaskCanvas[i] != null)
                        {
                            this.currentMaskCanvas[i].gameObject.layer = this.orgLayerList[i];
                            GraphicRaycaster component = this.currentMaskCanvas[i].gameObject.GetComponent<GraphicRaycaster>();
                            if (component != null)
                            {
                                int key = component.GetInstanceID();
                                // Defaults to enabled when no flag was saved, for example for a
                                // raycaster added while the window was masked.
                                bool value = true;
                                if (casterDic.ContainsKey(key))
                                {
                                    value = casterDic[component.GetInstanceID()];
                                }
                                component.enabled = value;
                            }
                        }
                    }
                }
                this.orgLayerList.Clear();
                casterDic.Clear();
                this.currentMaskCanvas = null;
            }
        }
    }
}
