/*
 * Animates a combat-power change panel. ShowFightChange stores the old and new values and restarts
 * the run, and Update counts the shown number from the old value toward the new one in fixed
 * steps. Once AniTime has passed it snaps to the new value, shows the signed difference from
 * ChangeDelay on, and hides the panel HideDelay seconds after counting ends. OnStart resets every
 * timer, and they advance only while _Starting is set.
 */
using UnityEngine;
using UnityEngine.UI;


namespace VELNOZO
{
    public class FightChangeTip : MonoBehaviour
    {
        public Text fight;//战力显示
        public GameObject DisplayFightPanel;//整个面板
        public Text Up;//数字上显示
        public Text Down;//数字下显示
        [AdvancedInspector.Inspect]
        [AdvancedInspector.Group("配置")]
        [AdvancedInspector.Descriptor("是否显示下降战力")]
        public bool isShowDown;
        private int oldvalue;
        private int newvalue;
        private int diffValue;
        [AdvancedInspector.Inspect]
        [AdvancedInspector.Group("配置")]
        [AdvancedInspector.Descriptor("时间")]
        public float AniTime = 0.5f;
        [AdvancedInspector.Inspect]
        [AdvancedInspector.Group("配置")]
        [AdvancedInspector.Descriptor("频率")]
        public float Rate = 0.1f;
        [AdvancedInspector.Inspect]
        [AdvancedInspector.Group("配置")]
        [AdvancedInspector.Descriptor("隐藏间隔")]
        public float HideDelay = 1f;
        [AdvancedInspector.Inspect]
        [AdvancedInspector.Group("配置")]
        [AdvancedInspector.Descriptor("显示战力差变化")]
        public float ChangeDelay = 0.5f;
        private float _time;
        private bool _Starting;
        private float _interval;
        private int _diff;
        private float _delayHide;
        private int _curvalue;
        private bool first = true;

        /// <summary>
        /// Hides the panel whenever this component is disabled, so it is not left showing.
        /// </summary>
        private void OnDisable()
        {
            if (DisplayFightPanel.activeInHierarchy)
            {
                DisplayFightPanel.SetActive(false);
            }
        }

        private void Update()
        {
            if (!_Starting) return;
            // While counting, _interval gathers frame time, and each time it reaches Rate the
            // value moves one step. Both timers are advanced only after these checks, so the first
            // frame never steps.
            if (AniTime >= _time)
            {
                if (_interval >= Rate)
                {
                    _interval = 0;
                    _curvalue = _curvalue + _diff;
                    SetText(_curvalue);
                }
            }
            else
            {
                // Past AniTime the exact new value replaces any rounding remainder left by the
                // stepped count, and the hide timer starts running.
                SetText(newvalue);
                _delayHide += Time.deltaTime;
            }
            // From ChangeDelay until hiding, the difference labels are rewritten every frame.
            if (_time >= ChangeDelay)
            {
                RefreshChangeValue();
            }
            if (HideDelay <= _delayHide)
            {
                DisplayFightPanel.SetActive(false);
                _Starting = false;
            }
            _interval += Time.deltaTime;
            _time += Time.deltaTime;
        }

        public void ShowFightChange(int newValue, int oldValue)
        {
            if (!gameObject.activeInHierarchy || newValue == oldValue)
                return;
            if (newValue < oldValue && !isShowDown)
            {
                return;
            }
            this.oldvalue = oldValue;
            this.newvalue = newValue;
            OnStart();
        }

        private void OnStart()
        {
            diffValue = newvalue - oldvalue;
            // The step count is AniTime / Rate, which is 5 with the defaults. A rise from 100 to
            // 123 gives FloorToInt(23 / 5.0) = 4 per step, while a drop of 23 gives -5, because
            // flooring rounds negatives down.
            var num = AniTime / Rate;
            _diff = Mathf.FloorToInt(diffValue / num);
            _interval = 0;
            _delayHide = 0;
            _time = 0;
            _curvalue = oldvalue;
            Up.gameObject.SetActive(false);
            Down.gameObject.SetActive(false);
            DisplayFightPanel.SetActive(true);
            SetText(_curvalue);
            _Starting = true;
        }

        private void RefreshChangeValue()
        {
            Up.text = diffValue.ToString();
            Down.text = diffValue.ToString();
            // Both labels hold the raw signed difference, but only the one matching its sign is
            // shown.
            Up.gameObject.SetActive(diffValue > 0);
            Down.gameObject.SetActive(diffValue < 0);
        }

        private void SetText(int text)
        {
            if (fight != null)
                fight.text = text.ToString();
        }
    }
}
