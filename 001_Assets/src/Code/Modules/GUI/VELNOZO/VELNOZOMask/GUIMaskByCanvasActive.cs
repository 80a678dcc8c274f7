/*
 * Masks a window by turning off every child Canvas and its GraphicRaycaster, so it neither draws
 * nor takes UI clicks, and turns both back on when unmasked. Only the canvases found at mask time
 * are kept in currentMaskCanvas and restored.
 */
namespace VELNOZO
{
    using UnityEngine;
    using UnityEngine.UI;

    public class GUIMaskByCanvasActive : GUIMaskBase
    {
        public Canvas[] currentMaskCanvas;

        public override int MaskWindow(int typeVal)
        {
            int num = 0;
            if (this.IsContainCurrentType(typeVal) && this.CheckState(true))
            {
                // Canvases are looked up only when masking, so ones added afterwards are neither
                // masked nor restored.
                this.currentMaskCanvas = base.gameObject.GetComponentsInChildren<Canvas>();
                if (this.currentMaskCanvas != null)
                {
                    for (int i = 0; i < this.currentMaskCanvas.Length; i++)
                    {
                        this.MaskCanvas(this.currentMaskCanvas[i]);
                    }
                }
                num = (int)this.windowType;
            }
            return num;
        }

        protected void MaskCanvas(Canvas canvas)
        {
            // Null entries are skipped, for example a canvas destroyed while the window was
            // masked.
            if (canvas == null)
            {
                return;
            }
            canvas.enabled = false;
            GraphicRaycaster component = canvas.gameObject.GetComponent<GraphicRaycaster>();
            if (component != null)
            {
                component.enabled = false;
            }
        }
        protected void UnMaskCanvas(Canvas canvas)
        {
            if (canvas == null)
            {
                return;
            }
            // Restore is unconditional: a canvas or raycaster that was already off before masking
            // comes back enabled.
            canvas.enabled = true;
            GraphicRaycaster component = canvas.gameObject.GetComponent<GraphicRaycaster>();
            if (component != null)
            {
                component.enabled = true;
            }
        }

        public override void UnMaskWindow(int typeVal)
        {
            if (this.IsContainCurrentType(typeVal) && this.CheckState(false))
            {
                if (this.currentMaskCanvas != null)
                {
                    for (int i = 0; i < this.currentMaskCanvas.Length; i++)
                    {
                        this.UnMaskCanvas(this.currentMaskCanvas[i]);
                    }
                }
                // Clearing the array leaves the next MaskWindow to gather the canvases again.
                this.currentMaskCanvas = null;
            }
        }
    }
}
