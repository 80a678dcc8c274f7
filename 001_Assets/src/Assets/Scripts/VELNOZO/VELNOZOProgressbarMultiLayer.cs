/*
 * Pairs this bar with a serialized sub-layer bar. Every value set, animation, reversal and
 * slow-bar finish delegate given to this bar is passed on to the sub-layer as well. Awake sets the
 * sub-layer to eSpeedType.ESlow before base initialisation. SetIndex writes a number into a
 * separate Text.
 */
using UnityEngine;
using UnityEngine.UI;
using AdvancedInspector;

namespace VELNOZO
{
    public class VELNOZOProgressbarMultiLayer : VELNOZOProgressbar
    {
        [SerializeField]
        VELNOZOProgressbar SubLayerVELNOZOProgressbar;

        public Text indexText;

        public override int Value
        {
            get { return _value; }
            set
            {
                // The sub-layer is updated before this bar, so both receive the same value. If
                // SubLayerVELNOZOProgressbar is unassigned, this throws before this bar changes.
                SubLayerVELNOZOProgressbar.Value = value;
                base.Value = value;
            }
        }

        protected override void Awake()
        {
            SubLayerVELNOZOProgressbar.speedType = eSpeedType.ESlow;
            base.Awake();
        }

        public override void Animate(int targetValue, float delay = 1f)
        {
            SubLayerVELNOZOProgressbar.Animate(targetValue, delay);
            // Only the sub-layer receives the caller's delay. This bar is called with the default
            // of 1.
            base.Animate(targetValue);
        }

        public override void AnimateDuation(int start, int end, float duration)
        {
            SubLayerVELNOZOProgressbar.AnimateDuation(start, end, duration);
            base.AnimateDuation(start, end, duration);
        }

        public override void ReverseProcess()
        {
            SubLayerVELNOZOProgressbar.ReverseProcess();
            base.ReverseProcess();
        }



        public override void SetSlowBarProcessFinishedDelegate(VELNOZOProgressbarBase.OnSlowBarProcessFinishedDelegate e)
        {
            // The same delegate instance is registered on both bars.
            base.SetSlowBarProcessFinishedDelegate(e);
            SubLayerVELNOZOProgressbar.SetSlowBarProcessFinishedDelegate(e);
        }

        public void SetIndex(int index)
        {
            // The index is shown as plain decimal text.
            indexText.text = index.ToString();
        }
    }
}
