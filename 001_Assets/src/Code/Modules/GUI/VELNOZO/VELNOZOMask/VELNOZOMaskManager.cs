/*
 * Keeps a list of GUIMaskBase windows and broadcasts window-type bitmasks to them. MaskWindow
 * replaces currentMaskValue with the given bits, passes them to every registered non-null window
 * and ORs together the values they return. UnMaskWindow clears only the given bits, both in the
 * stored value and in each window. Leaving a game state resets the stored mask and every window,
 * and Instance returns whichever manager ran Awake last.
 */
namespace VELNOZO
{
    using System.Collections.Generic;
    using UnityCommon;
    using UnityEngine;

    public class VELNOZOMaskManager : MonoBehaviour, IGameStateListener
    {
        public int currentMaskValue;
        /// <summary>
        /// Windows join through AddMaskBase, which skips duplicates; every loop below skips null
        /// entries.
        /// </summary>
        public List<GUIMaskBase> guiMaskWindows = new List<GUIMaskBase>();
        private static VELNOZOMaskManager mInstance;

        public void AddMaskBase(GUIMaskBase mask)
        {
            if (!this.guiMaskWindows.Contains(mask))
            {
                this.guiMaskWindows.Add(mask);
            }
        }

        private void Awake()
        {
            mInstance = this;
        }

        public void EnterGameState()
        {
        }

        public void LeaveGameState()
        {
            this.Reset();
        }

        public int MaskWindow(params GUIWindowType[] windiowType)
        {
            int maskTypeValue = 0;
            // Types are ORed together, so types with values 1 and 4 would give a mask of 5.
            for (int i = 0; i < windiowType.Length; i++)
            {
                maskTypeValue |= (int)windiowType[i];
            }
            return this.MaskWindow(maskTypeValue);
        }

        public int MaskWindow(int maskTypeValue)
        {
            // Assignment replaces any earlier mask rather than merging with it.
            this.currentMaskValue = maskTypeValue;
            int num = 0;
            for (int i = 0; i < this.guiMaskWindows.Count; i++)
            {
                if (this.guiMaskWindows[i] != null)
                {
                    int num3 = this.guiMaskWindows[i].MaskWindow(maskTypeValue);
                    num |= num3;
                }
            }
            return num;
        }

        private void OnDestroy()
        {
            this.guiMaskWindows.Clear();
        }

        public void QuitApplication()
        {
        }

        public void RemoveMaskBase(GUIMaskBase mask)
        {
            if (this.guiMaskWindows.Contains(mask))
            {
                this.guiMaskWindows.Remove(mask);
            }
        }

        /// <summary>
        /// Zeroes the stored mask and calls ResetWindow on each registered window; LeaveGameState
        /// also runs this.
        /// </summary>
        public void Reset()
        {
            this.currentMaskValue = 0;
            for (int i = 0; i < this.guiMaskWindows.Count; i++)
            {
                if (this.guiMaskWindows[i] != null)
                {
                    this.guiMaskWindows[i].ResetWindow();
                }
            }
        }

        private void Start()
        {
        }

        public void StartupApplication()
        {
        }

        public void UnMaskWindow(params GUIWindowType[] windiowType)
        {
            int maskTypeValue = 0;
            for (int i = 0; i < windiowType.Length; i++)
            {
                maskTypeValue |= (int)windiowType[i];
            }
            this.UnMaskWindow(maskTypeValue);
        }

        public void UnMaskWindow(int maskTypeValue)
        {
            // Example: a current mask of 5 with 4 unmasked leaves 5 & ~4 = 1.
            this.currentMaskValue &= ~maskTypeValue;
            for (int i = 0; i < this.guiMaskWindows.Count; i++)
            {
                if (this.guiMaskWindows[i] != null)
                {
                    this.guiMaskWindows[i].UnMaskWindow(maskTypeValue);
                }
            }
        }

        public static VELNOZOMaskManager Instance
        {
            get
            {
                return mInstance;
            }
        }
    }
}
