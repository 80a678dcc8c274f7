/*
 * Shows progress as the fill of an Image. Each update turns the inherited _value over Max into a
 * 0–1 ratio, writes it to fillAmount and reports it through OnValueChanged. Start pushes the
 * starting value once. The other methods only swap the displayed sprite through overrideSprite.
 */
using UnityEngine;
using UnityEngine.UI;
using AdvancedInspector;

namespace VELNOZO
{
    public class VELNOZOProgressbar : VELNOZOProgressbarBase
    {
        [SerializeField]
        Image progressImage;

        [LuaInterface.NoToLuaAttribute]
        [SerializeField]
        public Sprite progressSprite;
        [LuaInterface.NoToLuaAttribute]
        [SerializeField]
        public Sprite fullSprite;

        protected override void Awake()
        {
            base.Awake();
        }

        protected void Start()
        {
            UpdateProgressbar();
        }

        public override void UpdateProgressbar()
        {
            // The float casts avoid integer division: _value 30 and Max 120 give 0.25, where int
            // division would give 0. With Max 0 the result is NaN or infinity, not an exception.
            float t = (float)_value / (float)Max;
            progressImage.fillAmount = (float)_value / (float)Max;
            if (OnValueChanged != null)
                OnValueChanged(progressText, t, ProgressTextValue);

        }

        public void SetFullMode(bool b)
        {
            // If either sprite is unassigned, the call leaves the current sprite as it is.
            if (fullSprite == null || progressSprite == null)
            {
                return;
            }

            if (b)
                progressImage.overrideSprite = fullSprite;
            else
                progressImage.overrideSprite = progressSprite;

        }
        /// <summary>
        /// 用于不同状态下的进度条使用
        /// </summary>
        /// <param name="sp"></param>
        public void SetProgressImage(Sprite sp)
        {
            // overrideSprite changes what is drawn but leaves Image.sprite alone, and a later
            // SetFullMode call replaces it.
            progressImage.overrideSprite = sp;
        }
    }
}
