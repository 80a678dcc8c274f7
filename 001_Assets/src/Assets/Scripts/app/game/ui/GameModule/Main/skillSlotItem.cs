/*
 * Two skill slot widgets show a skill's icon, level, lock, upgrade and equip markers and a
 * subtract button, and forward touches to handlers set by their owning view. Callers drive each
 * slot through setters, and a skill id of 0 marks an empty slot and hides its icon and subtract
 * button. Pointer down and up are reported with the widget's WorldPos and the slot itself, and the
 * subtract button reports the slot. normalSkillSlotItem takes its icon name from the caller and
 * holds back touches while its scroll view scrolls; skillSlotItem can resolve the icon from the
 * skill id and also forwards drags.
 */
using UnityEngine;
using UnityEngine.UI;

using GALTEVIO;
using GameCore;
using GameState;
using XLua;
using Spine.Unity;
using Game;
using UnityEngine.EventSystems;

namespace VELNOZO
{
    /// <summary>
    /// Pointer down and up reach the handlers only while scrollView is absent or not scrolling, so
    /// dragging a list across this slot does not register as a press on it.
    /// </summary>
    public class normalSkillSlotItem : VELNOZOWidgetBase, IPointerUpHandler, IPointerDownHandler
    {
        /// <summary>
        /// A value of 0 means no skill; SetSkillId and SetSubBtnActive both check for it.
        /// </summary>
        private int _skillId = 0;
        private int _skillLevel = 0;
        private bool _isIconGray = false;
        private bool _isSkillActived = false;

        private bool isRegistedCallBack = false;

        public delegate void OnDragDelegate(Vector3 pos);
        public delegate void OnPointerDownDelegate(Vector3 pos, normalSkillSlotItem this_);
        public delegate void OnPointerUpDelegate(Vector3 pos, normalSkillSlotItem this_);
        public delegate void OnSubBtnClickDelegate(normalSkillSlotItem this_);

        [AdvancedInspector.Inspect, AdvancedInspector.Group("comon")]
        public ImageEx icon;                // 技能图标
        [AdvancedInspector.Inspect, AdvancedInspector.Group("comon")]
        public GameObject redImage;           // 可升级标识
        [AdvancedInspector.Inspect, AdvancedInspector.Group("comon")]
        public GameObject lockImage;          // 锁状态标志
        [AdvancedInspector.Inspect, AdvancedInspector.Group("comon")]
        public GameObject equipImage;           // 装备
        [AdvancedInspector.Inspect, AdvancedInspector.Group("comon")]
        public Button subBtn;           // 减技能按钮
        [AdvancedInspector.Inspect, AdvancedInspector.Group("comon")]
        public bool isAnger = false;           // 是否是怒气技能
        [AdvancedInspector.Inspect, AdvancedInspector.Group("comon")]
        public Text level;               // 等级文本
        [AdvancedInspector.Inspect, AdvancedInspector.Group("comon")]
        public GameObject levelPanel;          // 等级文本UI

        [AdvancedInspector.Inspect, AdvancedInspector.Group("comon")]
        public int holeId = -1;                 // 被放置在哪个技能配置界面槽上，默认在外面
        /// <summary>
        /// This is optional; when it is left null, every pointer down and up is forwarded.
        /// </summary>
        public BaseScrollView scrollView;

        /// <summary>
        /// Each handler field holds one delegate: the Set...Event methods replace it, and null
        /// means the event is ignored.
        /// </summary>
        public OnPointerDownDelegate ePointerDownDelegate;
        public OnPointerUpDelegate ePointerUpDelegate;
        public OnSubBtnClickDelegate onSubBtnClickDelegate;

        public int skillId
        {
            get { return _skillId; }
        }

        public int skillLevel
        {
            get { return _skillLevel; }
        }

        public bool isIconGray
        {
            get { return _isIconGray; }
        }

        public bool isSkillActived
        {
            get { return _isSkillActived; }
        }

        /// <summary>
        /// The listener added here is removed in OnDestroy using the same method, so the button
        /// stops calling OnBtnSubClick once the widget is destroyed.
        /// </summary>
        void Start()
        {
            if (subBtn != null)
                subBtn.onClick.AddListener(OnBtnSubClick);
        }

        protected override void OnDestroy()
        {
            if (subBtn != null)
                subBtn.onClick.RemoveListener(OnBtnSubClick);

            base.OnDestroy();
        }

        /// <summary>
        /// overrideSprite is drawn in place of the Image's own sprite; a null sprite leaves
        /// whatever is shown now.
        /// </summary>
        void IconAssetCallback(object args, Sprite sprite)
        {
            if (sprite != null)
            {
                icon.GetComponent<Image>().overrideSprite = sprite;
            }
        }

        public void SetIconActive(bool b)
        {
            icon.gameObject.SetActive(b);
        }

        /// <summary>
        /// Id 0 hides the icon and the subtract button; any other id only shows the subtract
        /// button, so the icon comes back only through SetIcon.
        /// </summary>
        public void SetSkillId(int id)
        {
            _skillId = id;
            if (skillId == 0)
            {
                SetSubBtnActive(false);
                SetIconActive(false);
                return;
            }
            else
            {
                SetSubBtnActive(true);
            }
        }

        /// <summary>
        /// The icon is switched on first and off again for a null name; an empty string is not
        /// treated as null and is passed on to spriteLoader.
        /// </summary>
        public void SetIcon(string iconName)
        {
            SetIconActive(true);

            if (iconName == null)
            {
                SetIconActive(false);
                return;
            }

            spriteLoader.LoadIconAsset(icon.GetComponent<Image>(), iconName);
        }

        /// <summary>
        /// A level of 0 or below hides levelPanel and returns before the text is written, so the
        /// label keeps its old number: setting 3 and then 0 hides a label that still reads 3. The
        /// stored level is updated either way.
        /// </summary>
        public void SetSkillLevel(int lv)
        {
            _skillLevel = lv;
            if (lv <= 0)
            {
                if (levelPanel != null)
                {
                    levelPanel.SetActive(false);
                }
                return;
            }
            else
            {
                if (levelPanel != null)
                {
                    levelPanel.SetActive(true);
                }
            }

            if (levelPanel != null)
            {
                level.text = lv.ToString();
            }
        }

        /// <summary>
        /// Grays the lock marker along with the icon; when lockImage is set, it must carry an
        /// ImageEx component.
        /// </summary>
        public void SetIconGray(bool b)
        {
            _isIconGray = b;
            icon.SetGray(b);
            if (lockImage != null)
            {
                lockImage.GetComponent<ImageEx>().SetGray(b);
            }
        }

        public void SetLockIconActive(bool b)
        {
            if (lockImage != null)
                lockImage.SetActive(b);
        }

        /// <summary>
        /// An empty slot overrides the argument: with skillId 0, SetSubBtnActive(true) shows the
        /// button and then hides it again.
        /// </summary>
        public void SetSubBtnActive(bool b)
        {
            if (subBtn != null)
                subBtn.gameObject.SetActive(b);
            if (skillId == 0)
            {
                if (subBtn != null)
                    subBtn.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// redImage is used without a null check, so it must be assigned before this is called.
        /// </summary>
        public void SetUpdateIconActive(bool b)
        {
            redImage.SetActive(b);
        }

        public void SetEquipImageActive(bool b)
        {
            if (equipImage != null)
                equipImage.SetActive(b);
        }

        /// <summary>
        /// Only records the flag for callers to read through isSkillActived; nothing is redrawn.
        /// </summary>
        public void SetSkillActived(bool b)
        {
            _isSkillActived = b;
        }

        public void SetClickDownEvent(OnPointerDownDelegate e)
        {
            ePointerDownDelegate = e;
        }

        public void SetClickUpEvent(OnPointerUpDelegate e)
        {
            ePointerUpDelegate = e;
        }

        public void SetSubBtnOnClickEvent(OnSubBtnClickDelegate e)
        {
            onSubBtnClickDelegate = e;
        }

        /// <summary>
        /// Handlers receive the widget's WorldPos, not the pointer position carried in eventData.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (scrollView != null)
            {
                if (!scrollView.isScrolling)
                    if (ePointerDownDelegate != null)
                        ePointerDownDelegate(WorldPos, this);
            }
            else
            {
                if (ePointerDownDelegate != null)
                    ePointerDownDelegate(WorldPos, this);
            }
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            if (scrollView != null)
            {
                if (!scrollView.isScrolling)
                    if (ePointerUpDelegate != null)
                        ePointerUpDelegate(WorldPos, this);
            }
            else
            {
                if (ePointerUpDelegate != null)
                    ePointerUpDelegate(WorldPos, this);
            }
        }

        /// <summary>
        /// Logs every press, then hands the slot to the handler if one is set.
        /// </summary>
        void OnBtnSubClick()
        {
            Debug.Log("OnBtnSubClick");
            if (onSubBtnClickDelegate != null)
                onSubBtnClickDelegate(this);
        }
    }

    /// <summary>
    /// Shows the same slot display as normalSkillSlotItem without the scroll check, and adds drag
    /// forwarding and a touch-lock flag.
    /// </summary>
    public class skillSlotItem : VELNOZOWidgetBase, IPointerUpHandler, IPointerDownHandler, IDragHandler
    {
        private int _skillId = 0;
        private int _skillLevel = 0;
        private bool _isIconGray = false;
        /// <summary>
        /// This is only stored and exposed through isLockTouch; no handler in this class reads it,
        /// so blocking input while locked is left to the code that reads it.
        /// </summary>
        private bool _isLockTouch = false;
        private bool _isSkillActived = false;

        private bool isRegistedCallBack = false;

        public delegate void OnDragDelegate(Vector3 pos);
        public delegate void OnPointerDownDelegate(Vector3 pos, skillSlotItem this_);
        public delegate void OnPointerUpDelegate(Vector3 pos, skillSlotItem this_);
        public delegate void OnSubBtnClickDelegate(skillSlotItem this_);

        [AdvancedInspector.Inspect, AdvancedInspector.Group("comon")]
        public ImageEx icon;                // 技能图标
        [AdvancedInspector.Inspect, AdvancedInspector.Group("comon")]
        public GameObject redImage;           // 可升级标识
        [AdvancedInspector.Inspect, AdvancedInspector.Group("comon")]
        public GameObject lockImage;          // 锁状态标志
        [AdvancedInspector.Inspect, AdvancedInspector.Group("comon")]
        public GameObject equipImage;           // 装备
        [AdvancedInspector.Inspect, AdvancedInspector.Group("comon")]
        public Button subBtn;           // 减技能按钮
        [AdvancedInspector.Inspect, AdvancedInspector.Group("comon")]
        public bool isAnger = false;           // 是否是怒气技能
        [AdvancedInspector.Inspect, AdvancedInspector.Group("comon")]
        public Text level;               // 等级文本
        [AdvancedInspector.Inspect, AdvancedInspector.Group("comon")]
        public GameObject levelPanel;          // 等级文本UI

        [AdvancedInspector.Inspect, AdvancedInspector.Group("comon")]
        public int holeId = -1;                 // 被放置在哪个技能配置界面槽上，默认在外面

        public OnPointerDownDelegate ePointerDownDelegate;
        public OnPointerUpDelegate ePointerUpDelegate;
        /// <summary>
        /// This handler receives the screen position from eventData, widened to a Vector3 with a z
        /// of 0, unlike the down and up handlers, which get WorldPos.
        /// </summary>
        public OnDragDelegate eOnDragDelegate;
        public OnSubBtnClickDelegate onSubBtnClickDelegate;

        public int skillId
        {
            get { return _skillId; }
        }

        public int skillLevel
        {
            get { return _skillLevel; }
        }

        public bool isIconGray
        {
            get { return _isIconGray; }
        }

        public bool isLockTouch
        {
            get { return _isLockTouch; }
        }

        public bool isSkillActived
        {
            get { return _isSkillActived; }
        }


        void Start()
        {
            if (subBtn != null)
                subBtn.onClick.AddListener(OnBtnSubClick);
        }

        protected override void OnDestroy()
        {
            if (subBtn != null)
                subBtn.onClick.RemoveListener(OnBtnSubClick);

            base.OnDestroy();
        }

        void SetIconActive(bool b)
        {
            icon.gameObject.SetActive(b);
        }

        /// <summary>
        /// Looks up the icon name for the given id in SkillModel; a null name leaves the icon
        /// hidden.
        /// </summary>
        void SetIcon(int skillId)
        {
            string iconName = UnityCommon.Singleton<SkillModel>.Instance().GetSkillIconName(skillId);
            SetIconActive(true);

            if (iconName == null)
            {
                SetIconActive(false);
                return;
            }
            spriteLoader.LoadIconAsset(icon.GetComponent<Image>(), iconName);
        }

        /// <summary>
        /// Id 0 hides the icon and the subtract button, and any other id shows only the button, so
        /// the icon must be set separately.
        /// </summary>
        public void SetSkillId(int id)
        {
            _skillId = id;
            if (skillId == 0)
            {
                SetSubBtnActive(false);
                SetIconActive(false);
                return;
            }
            else
            {
                SetSubBtnActive(true);
            }
        }

        /// <summary>
        /// A level of 0 or below hides the panel but leaves its previous text in place.
        /// </summary>
        public void SetSkillLevel(int lv)
        {
            _skillLevel = lv;
            if (lv <= 0)
            {
                if (levelPanel != null)
                {
                    levelPanel.SetActive(false);
                }
                return;
            }
            else
            {
                if (levelPanel != null)
                {
                    levelPanel.SetActive(true);
                }
            }

            if (levelPanel != null)
            {
                level.text = lv.ToString();
            }
        }

        /// <summary>
        /// Public counterpart of SetIcon for callers that already have the icon name; null hides
        /// the icon.
        /// </summary>
        public void SetIconName(string iconName)
        {
            SetIconActive(true);

            if (iconName == null)
            {
                SetIconActive(false);
                return;
            }

            spriteLoader.LoadIconAsset(icon.GetComponent<Image>(), iconName);
        }

        public void SetIconGray(bool b)
        {
            _isIconGray = b;
            icon.SetGray(b);
            if (lockImage != null)
            {
                lockImage.GetComponent<ImageEx>().SetGray(b);
            }
        }

        public void SetLockTouch(bool b)
        {
            _isLockTouch = b;
        }

        public void SetLockIconActive(bool b)
        {
            if (lockImage != null)
                lockImage.SetActive(b);
        }

        public void SetSubBtnActive(bool b)
        {
            if (subBtn != null)
                subBtn.gameObject.SetActive(b);
            if (skillId == 0)
            {
                if (subBtn != null)
                    subBtn.gameObject.SetActive(false);
            }
        }

        public void SetUpdateIconActive(bool b)
        {
            redImage.SetActive(b);
        }

        public void SetEquipImageActive(bool b)
        {
            if (equipImage != null)
                equipImage.SetActive(b);
        }

        public void SetSkillActived(bool b)
        {
            _isSkillActived = b;
        }

        /// <summary>
        /// Clears only the id, the icon and the subtract button; the level, gray, lock, upgrade and
        /// equip states keep their last values.
        /// </summary>
        public void ClearSkillSlot()
        {
            SetSkillId(0);
        }

        public void SetClickDownEvent(OnPointerDownDelegate e)
        {
            ePointerDownDelegate = e;
        }

        public void SetClickUpEvent(OnPointerUpDelegate e)
        {
            ePointerUpDelegate = e;
        }

        public void SetDragEvent(OnDragDelegate e)
        {
            eOnDragDelegate = e;
        }

        public void SetSubBtnOnClickEvent(OnSubBtnClickDelegate e)
        {
            onSubBtnClickDelegate = e;
        }

        /// <summary>
        /// Forwarded on every press, whatever isLockTouch holds.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (ePointerDownDelegate != null)
                ePointerDownDelegate(WorldPos, this);
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            if (ePointerUpDelegate != null)
                ePointerUpDelegate(WorldPos, this);
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (eOnDragDelegate != null)
                eOnDragDelegate(eventData.position);
        }
        
        /// <summary>
        /// Called by the subtract button listener added in Start; it passes the slot itself, so a
        /// handler shared by several slots can tell which one was pressed.
        /// </summary>
        void OnBtnSubClick()
        {
            if (onSubBtnClickDelegate != null)
                onSubBtnClickDelegate(this);
        }
    }
}
