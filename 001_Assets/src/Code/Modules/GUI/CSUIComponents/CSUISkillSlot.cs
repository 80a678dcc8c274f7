/*
 * Drives one skill button: a radial cooldown fill with countdown text, icon graying from a tracked
 * creature's state, lock and slot labels, and icon loading. SetCoolDown or SetCoolDownEX store a
 * start time, an end time and a duration in the fCD fields. Each Update then samples
 * Time.realtimeSinceStartup, shrinks CDImage.fillAmount and refreshes the text until the elapsed
 * ratio passes 1. At that point the duration is zeroed, a punch-scale tween plays and
 * onCoolDownEnd fires. Graying needs TrackCreature or TrackPlayer and SetSkill first, because
 * IsSkillUsable reads both the creature and mSkillID.
 */
using UnityEngine;
using UnityEngine.UI;
using GameLogic;
using GameState;
using TMPro;
using System;
using DG.Tweening;
using UnityCommon;
using GameEffects;
using AssetBundleBuilder;
using UnityEngine.Events;
using VELNOZO;

// CD计算说明：
// 中间比的时间有可能比现在的时间要早（加速/减速技能），导致打开时角度从另一边开始跑
// 允许用户指定中间比的时间点和终结点，进行过渡计算
// 调用SetCoolDown则在当前时间进行CD计时

namespace VELNOZO
{
    [Serializable]
    public class CSUISkillSlot : VELNOZOWidgetBase
    {
        public ImageEx IconImage;
        public Image CDImage;
        public Image LockImage;
        public TextMeshProUGUI CDText;
        public Text SlotText;
        public Text LockText;
        public int SkillID;

        // Use this for set cooldown
        [System.NonSerialized][LuaInterface.NoToLua]
        public int mSkillID;
        [System.NonSerialized][LuaInterface.NoToLua]
        public int mSkillLevel;
        /// <summary>
        /// Last sampled realtimeSinceStartup; UpdateCDText subtracts it from fCDEnd to get the
        /// seconds left.
        /// </summary>
        internal float fCoolDownCurrent;
        /// <summary>
        /// Cooldown duration in seconds; any value at or below zero means idle, and Update stops
        /// animating the fill.
        /// </summary>
        internal float fCoolDownMax;
        internal float fCDEnd;
        /// <summary>
        /// Time the cooldown began, on the realtimeSinceStartup clock; Update measures the fill
        /// ratio from it.
        /// </summary>
        internal float fCDStart;
        [SerializeField]
        public OnCoolDownEndHandler onCoolDownEnd = new OnCoolDownEndHandler();
        private Tween mCDEndTween;
        /// <summary>
        /// Last gray state that Update applied, so SetGray runs only when the usable state flips
        /// rather than every frame.
        /// </summary>
        private bool mIconGrayFlag;
        private Creature mTrackingCreature;
        [Serializable]
        public class OnCoolDownEndHandler : UnityEvent
        {
        }
        void Start()
        {
            if (CDImage != null)
            {
                CDImage.fillAmount = 0;
            }
        }

        public string stringFormat = "{0}";

        void Update()
        {
            // IsSkillUsable dereferences the tracked creature, so graying runs only while one is
            // set; any nonzero reason code grays the icon.
            if (mTrackingCreature != null)
            {
                bool grayFlag = false;
                int state = IsSkillUsable();
                if (state != 0)
                {
                    grayFlag = true;
                }

                if (mIconGrayFlag != grayFlag)
                {
                    mIconGrayFlag = grayFlag;
                    IconImage.SetGray(grayFlag);
                }
            }

            if (fCoolDownMax <= 0)
            {
                return;
            }
        
            fCoolDownCurrent = Time.realtimeSinceStartup;

            // Example: start 100, duration 5 and now 102 give 0.4, so the fill becomes 0.6; once
            // now passes 105 the ratio exceeds 1.
            float leftRatio = (fCoolDownCurrent - fCDStart) / fCoolDownMax;
            if (leftRatio > 1)
            {
                CDImage.fillAmount = 0;
                // Zeroing the duration makes later frames return early, so the end branch runs
                // once per cooldown.
                fCoolDownMax = 0;

                if (onCoolDownEnd != null)
                {
                    // Killing a running punch first keeps two tweens from stacking scale changes
                    // on the same transform.
                    if (mCDEndTween != null)
                    {
                        mCDEndTween.Kill();
                    }
                    mCDEndTween = transform.DOPunchScale(new Vector3(0.2f, 0.2f, 1f), 0.5f, 2, 0.5f).OnComplete(CDEndTweenComplete);
                    onCoolDownEnd.Invoke();
                }
            }
            else
            {
                CDImage.fillAmount = 1 - leftRatio;
            }
            UpdateCDText();
        }

        private void CDEndTweenComplete()
        {
            mCDEndTween = null;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (mCDEndTween != null)
            {
                mCDEndTween.Kill();
            }
        }

        public void SetCDText(string text)
        {
            CDText.text = text;
        }

        public void PlayEffect(int effectId)
        {
            EffectObject effect = (EffectObject)(SharedSingletonBehaviour<GameEffectMgr>.Instance.PlayEffect(effectId, 0, 0, eParticleLifeEndEvent.eDestroy, null, true, eABLoadPriority.eMid));
            effect.gameObject.SetActive(true);
            // Passing false keeps the effect's local position, rotation and scale, so it sits
            // relative to the slot.
            effect.transform.SetParent(gameObject.transform, false);
        }

        public void UpdateCDText()
        {
            // Example: end 105 and now 101.55 leave 3.45 seconds, which shows as "3" with the
            // default format.
            float leftTime = fCDEnd - fCoolDownCurrent;
            if (leftTime > 0.0001f)
            {
                int leftSec = Mathf.FloorToInt(leftTime);
                int leftMSec = Mathf.FloorToInt((leftTime - leftSec) * 100);

                // Below one whole second this branch is skipped, so the text keeps its previous
                // value until the time runs out and it is cleared.
                if (leftSec != 0)
                {
                    CDText.text = String.Format(stringFormat, leftSec);
                }
            }
            else
            {
                CDText.text = string.Empty;
            }
        }

        public bool IsCoolingDown()
        {
            return fCoolDownMax > 0;
        }

        /// <summary>
        /// With a positive duration, src and target become the start and end times on the
        /// realtimeSinceStartup clock, so a caller can resume a cooldown at a chosen point. With no
        /// duration, src is used directly as the fill amount, and the end event fires only when src
        /// is 0.
        /// </summary>
        public void SetCoolDownEX(float src, float target, float duration)
        {
            if (duration <= 0)
            {
                CDImage.fillAmount = src;
                // An end of 0 together with a current time of 0 makes UpdateCDText clear the text.
                fCDEnd = 0;
                if (src == 0)
                {
                    if (onCoolDownEnd != null) onCoolDownEnd.Invoke();
                }
            }
            else
            {
                fCDStart = src;
                fCDEnd = target;
            }

            fCoolDownCurrent = 0;
            fCoolDownMax = duration;

            UpdateCDText();
        }

        public void SetCoolDown(float duration)
        {
            // Reactivates the fill image in case SetVisible(false) or LoadIcon with an empty name
            // hid it.
            if (!CDImage.gameObject.activeSelf)
            {
                CDImage.gameObject.SetActive(true);
            }

            if (duration <= 0)
            {
                // A non-positive duration still stores the values below, but Update ignores them
                // because fCoolDownMax is not above zero.
                CDImage.fillAmount = 0;

                if (onCoolDownEnd != null)
                {
                    onCoolDownEnd.Invoke();
                }
            }

            fCoolDownCurrent = Time.realtimeSinceStartup;
            fCoolDownMax = duration;
            fCDStart = fCoolDownCurrent;
            // Example: a duration of 5 at time 100 puts the end at 105.
            fCDEnd = fCDStart + duration;

            UpdateCDText();
        }

        public void SetLockText(string text, bool show)
        {
            if (LockText != null)
            {
                LockText.text = text;
                LockText.gameObject.SetActive(show);
            }

            if (LockImage != null)
            {
                LockImage.gameObject.SetActive(show);
            }
        }

        public void SetSlotText(string text)
        {
            if (SlotText != null)
            {
                SlotText.text = text;
            }
        }

        public void LoadIcon(string text)
        {
            // An empty name shows the lock and hides the icon, fill and slot text. A non-empty
            // name hides the lock and starts the load, and visibility comes back through
            // OnTexture2DCallback or SetVisible(true).
            if (string.IsNullOrEmpty(text))
            {
                if (LockImage != null)
                {
                    LockImage.gameObject.SetActive(true);
                }
                SetVisible(false);
            }
            else
            {
                if (LockImage != null)
                {
                    LockImage.gameObject.SetActive(false);
                }
                spriteLoader.LoadIconAsset(IconImage, text, false, true, true, true);
            }
        }

        /// <summary>
        /// Sets the gray state without touching mIconGrayFlag, so while a creature is tracked,
        /// Update overrides it only when the usable state next changes.
        /// </summary>
        public void GrayScale(bool flag)
        {
            IconImage.SetGray(flag);
        }

        public void OnTexture2DCallback(object[] args, Sprite go)
        {
            IconImage.sprite = go;
            SetVisible(true);
        }

        /// <summary>
        /// LockImage and LockText are left unchanged.
        /// </summary>
        public void SetVisible(bool visible)
        {
            if (IconImage != null)
            {
                IconImage.gameObject.SetActive(visible);
            }
            if (CDImage != null)
            {
                CDImage.gameObject.SetActive(visible);
            }
            if (SlotText != null)
            {
                SlotText.gameObject.SetActive(visible);
            }
        }

        public void TrackCreature(Creature cc)
        {
            mTrackingCreature = cc;
        }

        public void TrackPlayer()
        {
            mTrackingCreature = PlayerAvatarControl.PlayerAvatar;
        }

        public void SetSkill(int skillID, int skillLevel)
        {
            mSkillID = skillID;
            mSkillLevel = skillLevel;
        }

        /// <summary>
        /// Returns 0 when the skill is usable, otherwise a reason code. It returns 3 when the
        /// creature cannot use skills or has no usable entry for mSkillID, 4 when the current
        /// command cannot be overridden, 1 during the common cooldown, and 2 while this slot's own
        /// cooldown runs. The override and common-cooldown checks apply only when the last skill
        /// was not an attack. A tracked creature must be set.
        /// </summary>
        public int IsSkillUsable()
        {
            if (!mTrackingCreature.CanUseSkill)
            {
                return 3;
            }

            if (!mTrackingCreature.LastSkillIsAttack())
            {
                if (!mTrackingCreature.CanOverrideCommand(3))
                {
                    return 4;
                }
        
                if (mTrackingCreature.IsInCommonCD())
                {
                    return 1;
                }
            }

            SkillControl.SkillUsage usage = mTrackingCreature.FindUsableSkill(mSkillID);

            if (usage == null || !mTrackingCreature.IsSkillUsable(usage, false))
            {
                return 3;
            }

            if (IsCoolingDown())
            {
                return 2;
            }

            return 0;
        }
    }
}
