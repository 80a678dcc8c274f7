/*
 * Masks a window by disabling every camera under it and, on unmask, restores each camera's earlier
 * enabled flag. MaskWindow fills cameraStateList while it fetches mCameras, and UnMaskWindow reads
 * that list by the same index it uses to walk mCameras.
 */
namespace VELNOZO
{
    using System.Collections.Generic;
    using UnityEngine;

    public class GUIMaskByCamera : GUIMaskBase
    {
        protected Camera[] mCameras;
        protected List<bool> cameraStateList = new List<bool>();
        protected List<int> cullingMaskList = new List<int>();

        public override int MaskWindow(int typeVal)
        {
            int num = 0;
            // The type test comes first, so CheckState only flips the stored state for calls aimed
            // at this window type.
            if (this.IsContainCurrentType(typeVal) && this.CheckState(true))
            {
                this.cameraStateList.Clear();
                this.mCameras = base.gameObject.GetComponentsInChildren<Camera>();
                for (int i = 0; i < this.mCameras.Length; i++)
                {
                    if (this.mCameras[i] != null)
                    {
                        this.cameraStateList.Add(this.mCameras[i].enabled);

                        this.mCameras[i].enabled = false;
                    }
                }
                // Returns the window type as the bits this component masked; 0 means nothing
                // changed.
                num = (int)this.windowType;
            }
            return num;
        }

        public override void UnMaskWindow(int typeVal)
        {
            if (this.IsContainCurrentType(typeVal) && this.CheckState(false))
            {
                for (int i = 0; i < this.mCameras.Length; i++)
                {
                    if (this.mCameras[i] != null)
                    {
                        this.mCameras[i].enabled = this.cameraStateList[i];
                    }
                }
                this.cameraStateList.Clear();
                // Dropping the array makes the next MaskWindow fetch the cameras afresh.
                this.mCameras = null;
            }
        }

        private void SetCamerasState(bool state)
        {
            if (this.mCameras != null)
            {
                for (int i = 0; i < this.mCameras.Length; i++)
                {
                    if (this.mCameras[i] != null)
                    {
                        this.mCameras[i].enabled = state;
                    }
                }
            }
        }
    }
}
