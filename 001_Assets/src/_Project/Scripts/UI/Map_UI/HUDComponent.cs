/*
 * A pooled screen-space HUD element follows a target's billboard position and shows HP and MP
 * bars, a name label, a chat bubble, and per-slot attachments or sprites. Each visible sub-element
 * owns one bit in m_component_flag. Setting any bit enables the component so LateUpdate keeps
 * repositioning it, and clearing the last bit disables it. Bar fade-out callbacks, the name fade
 * and the chat bubble close clear their bits, so an idle HUD stops updating on its own. Despawn
 * resets the flags, first-show markers and loaders so a pooled instance starts clean when reused.
 */
using UnityEngine;
using PoolSystem;
using VELNOZO;
using DG.Tweening;
using UnityEngine.UI;
using AssetBundleBuilder;
using Loaders;

public class HUDComponent : HUDPooledAsset
{
    /// <summary>
    /// Shared by every instance: how long HP, MP and slot bars stay fully visible before fading. MP
    /// and slot bars also read this value.
    /// </summary>
    public static float hp_display_delay = 1.5f;
    public static float name_display_delay = 1.5f;
    /// <summary>
    /// Duration of the fade itself, used by the bars and the name. With the defaults a fading name
    /// is gone 1.5 + 0.5 = 2 seconds after it is set.
    /// </summary>
    public static float fadout_delay = 0.5f;

    /// <summary>
    /// LateUpdate reads only BillBoardPosition, a world-space point that is projected through the
    /// map camera each frame.
    /// </summary>
    public interface HUDComponentTarget
    {
        Vector3 BillBoardPosition { get; }
    }

    protected Transform this_transform;

    /// <summary>
    /// Kept in step with whether mTarget is non-null; while false, the next LateUpdate despawns
    /// this HUD.
    /// </summary>
    protected bool mHasTarget;
    protected HUDComponentTarget mTarget;
    protected ActorSystem.Actor mActor;

    [SerializeField] protected VELNOZOProgressbar hpProgress;
    [SerializeField] public VELNOZOProgressbar MP_Progress;

    [SerializeField] private Text NameText;
    protected Tweener NameTextTweener;

    [SerializeField] private Transform barBody;

    private VELNOZOTextArea chatBubble;
    private CanvasGroup chatBubbleCanvasGroup;
    private bool chatBubbleShowAnimating;

    [SerializeField]
    public Transform ChatBubblePrefab;
    public Transform ChatBubbleRoot;


    //挂点槽
    //可以把任意游戏对象挂上来，包括带特效的。非UI对象自动挂到UI场景下。
    //注意需要挂载的对象自身带有LocalPosition属性，注意挂载后的缩放问题。
    [SerializeField] protected RectTransform TopRoot;

    public Transform[] SlotParents;
    protected GameObject[] AttachedSlot;
    protected AssetMultiSpriteRefLoader m_slotSpriteLoader;
    protected AssetMultiGameObjectRefLoader m_slotGOLoader;

    [SerializeField]
    public float yOffset = 48f;
    public float ZoomFacter = 8f;


    /// <summary>
    /// Bit positions inside m_component_flag for the fixed sub-elements.
    /// </summary>
    private const int m_component_bit_base = 0;
    private const int m_hp_progress_bit = 0 + m_component_bit_base;
    private const int m_mp_progress_bit = 1 + m_component_bit_base;
    private const int m_name_text_bit = 2 + m_component_bit_base;
    private const int m_name_desc_text_bit = 3 + m_component_bit_base;
    private const int m_chat_bubble_bit = 4 + m_component_bit_base;

    /// <summary>
    /// Attachment slots use bit 10 plus the slot index, so slot 2 is bit 12.
    /// </summary>
    private const int m_attach_slot_bit = 10;
    /// <summary>
    /// Sprite and slot-bar parents use bit 20 plus the slot index, so slot 3 is bit 23.
    /// </summary>
    private const int m_parent_slot_bit = 20;

    [AdvancedInspector.Inspect]
    private int m_component_flag = 0;


    /// <summary>
    /// Caches the transform for LateUpdate and starts with the name-follow hook off until a name is
    /// set.
    /// </summary>
    protected override void Awake()
    {
        this_transform = transform;
        FollowNameEnabled(false);
    }

    protected virtual void OnDisable()
    {
    }
    [SerializeField]
    private float ChatBubbleY = 50f;

    [SerializeField]
    private float ChatBubbleDelay = 3f;
    private float chatBubbleKillTime = -1f;

    public float maxDistanceDelta = 10f;
    public float smoothTime = 0.1f;
    private Vector3 velocity = Vector3.zero;

    /// <summary>
    /// Kills emote tweens and releases the attachment loader before the pooled base class tears
    /// down.
    /// </summary>
    protected override void OnDestroy()
    {
        KillEmotTweens();
        if (m_slotGOLoader != null)
        {
            m_slotGOLoader.Dispose();
        }
        base.OnDestroy();
    }
    /// <summary>
    /// True until the first ShowHPBar or ShowMPBar call after spawning; Despawn sets both back to
    /// true.
    /// </summary>
    private bool firstSetHP = true;
    private bool firstSetMP = true;
    /// <summary>
    /// A null target is allowed and makes the next LateUpdate despawn this HUD.
    /// </summary>
    public void SetTarget(HUDComponentTarget Target)
    {
        if (Target != null)
            mHasTarget = true;
        else
            mHasTarget = false;
        mTarget = Target;
    }

    /// <summary>
    /// f is a fraction of the bar: f = 0.75 with Max = 200 animates to (int)150. Nothing happens
    /// while the bar object is inactive, and the visibility flag is not touched.
    /// </summary>
    public void UpdateMPBar(float f)
    {
        if (MP_Progress.gameObject.activeSelf)
        {
            MP_Progress.Animate((int)(f * MP_Progress.Max), -1);
        }
    }
    /// <summary>
    /// Before the first ShowHPBar, the value is snapped straight to the target so a later animation
    /// starts from the right place. firstSetHP stays true here.
    /// </summary>
    public void UpdateHPBar(float f)
    {
        if (firstSetHP)
        {
            hpProgress.Value = (int)(f * hpProgress.Max);
        }
        if (hpProgress.isActive)
        {
            SetComponentVisibleFlag(m_hp_progress_bit, true);
            hpProgress.Animate((int)(f * hpProgress.Max), -1);
        }
    }

    /// <summary>
    /// Registered as the HP bar's fade-out callback so a finished fade releases its visibility bit.
    /// </summary>
    private void OnHPBarFadoutFinish()
    {
        SetComponentVisibleFlag(m_hp_progress_bit, false);
    }

    /// <summary>
    /// Two modes. With fadeout, the bar is shown, held for hp_display_delay and then faded. Without
    /// it, any pending fade is cancelled and the bar stays up. The first call snaps the value and
    /// registers the fade-out callback; later calls animate toward the new value.
    /// </summary>
    public void ShowHPBar(float f, bool fadeout)
    {
        SetComponentVisibleFlag(m_hp_progress_bit, true);
        if (fadeout)
        {
            hpProgress.ShowSelf();
            float delay = hp_display_delay;
            // An empty bar (f <= 0) starts fading at once instead of waiting.
            if (f <= 0)
            {
                delay = 0;
            }
            hpProgress.Fade(eFading.eOut, fadout_delay, delay);
            if (firstSetHP)
            {
                hpProgress.Value = (int)(f * hpProgress.Max);
                hpProgress.OnFadeoutFinish = new VELNOZOProgressbarBase.OnFinishDelegate(this.OnHPBarFadoutFinish);
                firstSetHP = false;
            }
            else
            {
                hpProgress.Animate((int)(f * hpProgress.Max), -1);
            }
        }
        else
        {
            // A non-fading call with f <= 0 hides the bar but leaves its bit set.
            if (f <= 0)
            {
                hpProgress.HideSelf();
            }
            else
            {
                hpProgress.ShowSelf();
                hpProgress.CancelFadeout();
                if (firstSetHP)
                {
                    hpProgress.Value = (int)(f * hpProgress.Max);
                    hpProgress.OnFadeoutFinish = new VELNOZOProgressbarBase.OnFinishDelegate(this.OnHPBarFadoutFinish);
                    firstSetHP = false;
                }
                else
                {
                    hpProgress.Animate((int)(f * hpProgress.Max), -1);
                }
            }
        }
    }
    private void OnMPBarFadoutFinish()
    {
        SetComponentVisibleFlag(m_mp_progress_bit, false);
    }
    /// <summary>
    /// Follows the same flow as ShowHPBar, but shows and hides by scaling the transform and returns
    /// early when no MP bar is assigned. It also reuses hp_display_delay for the hold time.
    /// </summary>
    public void ShowMPBar(float f, bool fadeout)
    {
        if (MP_Progress == null)
        {
            return;
        }
        SetComponentVisibleFlag(m_mp_progress_bit, true);
        if (fadeout)
        {
            MP_Progress.transform.localScale = Vector3.one;
            float delay = hp_display_delay;
            if (f <= 0)
            {
                delay = 0;
            }
            MP_Progress.Fade(eFading.eOut, fadout_delay, delay);
            if (firstSetMP)
            {
                MP_Progress.Value = (int)(f * MP_Progress.Max);
                MP_Progress.OnFadeoutFinish = new VELNOZOProgressbarBase.OnFinishDelegate(this.OnMPBarFadoutFinish);
                firstSetMP = false;
            }
            else
            {
                MP_Progress.Animate((int)(f * MP_Progress.Max), -1);
            }
        }
        else
        {
            if (f <= 0)
            {
                MP_Progress.transform.localScale = Vector3.zero;
            }
            else
            {
                MP_Progress.transform.localScale = Vector3.one;
                MP_Progress.CancelFadeout();
                if (firstSetMP)
                {
                    MP_Progress.Value = (int)(f * MP_Progress.Max);
                    MP_Progress.OnFadeoutFinish = new VELNOZOProgressbarBase.OnFinishDelegate(this.OnMPBarFadoutFinish);
                    firstSetMP = false;
                }
                else
                {
                    MP_Progress.Animate((int)(f * MP_Progress.Max), -1);
                }
            }
        }
    }

    /// <summary>
    /// Also hides the MP bar. When fading, the bit is cleared later by the fade-out callback, which
    /// is only registered after a Show call.
    /// </summary>
    public void HideHP(bool fadeout = true)
    {
        if (hpProgress.gameObject.activeSelf)
        {
            if (fadeout)
            {
                hpProgress.Fade(eFading.eOut, fadout_delay, 0);
            }
            else
            {
                SetComponentVisibleFlag(m_hp_progress_bit, false);
                hpProgress.HideSelf();
            }
        }
        HideMP(fadeout);
    }

    public void HideMP(bool fadeout = true)
    {
        if (MP_Progress == null)
        {
            return;
        }
        if (MP_Progress.gameObject.activeSelf)
        {
            if (fadeout)
            {
                MP_Progress.Fade(eFading.eOut, fadout_delay, 0);
            }
            else
            {
                SetComponentVisibleFlag(m_mp_progress_bit, false);
                MP_Progress.HideSelf();
            }
        }
    }
    //----Name
    private void EndOFNameTextTweener()
    {
        SetComponentVisibleFlag(m_name_text_bit, false);
        NameTextTweener = null;
        NameText.text = string.Empty;
        FollowNameEnabled(false);
    }
    /// <summary>
    /// A null txt clears and hides the name. Otherwise the text is shown, optionally fading after
    /// name_display_delay.
    /// </summary>
    public virtual void SetName(string txt, bool fadeout = false)
    {
        if (txt == null)
        {
            SetComponentVisibleFlag(m_name_text_bit, false);
            NameText.text = string.Empty;
            FollowNameEnabled(false);
        }
        else
        {
            SetComponentVisibleFlag(m_name_text_bit, true);
            FollowNameEnabled(true);

            NameText.text = txt;
            // Killing the old tween stops its completion callback from wiping the name just set.
            if (NameTextTweener != null)
            {
                NameTextTweener.Kill();
                NameTextTweener = null;
            }

            // A previous fade may have left the text transparent, so alpha is restored before
            // showing.
            Color color = NameText.color;
            color.a = 1;
            NameText.color = color;

            if (fadeout)
            {
                NameTextTweener = NameText.DOFade(0, fadout_delay).SetDelay(name_display_delay).OnComplete(EndOFNameTextTweener);
            }
        }
    }
    /// <summary>
    /// Hides by scale only; the text, colour and visibility bit are left as they are.
    /// </summary>
    public void SetNameVisible(bool active)
    {
        if (NameText == null)
        {
            return;
        }
        Vector3 s = active ? Vector3.one : Vector3.zero;
        NameText.transform.localScale = s;
    }

    public virtual void SetOfflineText(bool visible)
    {
    }

    public virtual void SetNameColor(Color color)
    {
        NameText.color = color;
    }

    /// <summary>
    /// Builds the bubble once, on first use. The fields cached at the end are reused by every later
    /// chat call.
    /// </summary>
    private void CreateChatDialogue()
    {
        GameObject chatBubblePrefab = GameObject.Instantiate(ChatBubblePrefab.gameObject);
        RectTransform chatBubbleRectTransform = chatBubblePrefab.GetComponent<RectTransform>();
        if (ChatBubbleRoot != null)
        {
            chatBubblePrefab.transform.SetParent(ChatBubbleRoot, false);
            chatBubbleRectTransform.anchoredPosition = Vector2.zero;
        }
        else
        {
            // This is set before parenting. SetParent with worldPositionStays false keeps local
            // values, so ChatBubbleY becomes the local y under TopRoot.
            Vector3 pos = chatBubbleRectTransform.position;
            pos.y = ChatBubbleY;
            chatBubbleRectTransform.position = pos;
            chatBubblePrefab.transform.SetParent(TopRoot, false);
        }
        chatBubble = chatBubblePrefab.GetComponent<VELNOZOTextArea>();
        chatBubbleCanvasGroup = chatBubblePrefab.GetComponent<CanvasGroup>();
    }
    public void SetChat(string text)
    {
        SetChatDialogue(text, ChatBubbleDelay);
    }
    /// <summary>
    /// time &gt; 0 pops the bubble in from scale zero and closes it after time seconds. time &lt;=
    /// 0 shows it at full size and cancels any running show or close animation, so it stays up.
    /// Alpha is reset to 1 because a previous close faded it out.
    /// </summary>
    public void SetChatDialogue(string text, float time)
    {
        if (chatBubble == null)
        {
            CreateChatDialogue();
        }
        else
        {
            chatBubble.gameObject.SetActive(true);
        }
        chatBubble.SetText(text);
        chatBubbleCanvasGroup.alpha = 1f;
        if (time > 0)
        {
            SetComponentVisibleFlag(m_chat_bubble_bit, true);
            chatBubble.transform.localScale = Vector3.zero;
            ShowChatDialogue(time);
        }
        else
        {
            chatBubble.transform.localScale = Vector3.one;
            ResetShowChatDialogue();
        }
    }

    /// <summary>
    /// Kills without completing, so a cancelled fade never reaches CloseChatDialogue.
    /// </summary>
    private void ResetShowChatDialogue()
    {
        if (chatBubbleShowAnimating)
        {

            chatBubbleShowAnimating = false;
            chatBubble.transform.DOKill(false);
            chatBubbleCanvasGroup.DOKill(false);
        }
    }
    public bool IsChatDialogue()
    {
        if (chatBubble == null)
        {
            return false;
        }
        return chatBubble.gameObject.activeSelf;
    }
    /// <summary>
    /// The pop-in takes 0.2 s with an overshoot ease. Alpha holds for delay, then fades over 0.2 s
    /// and closes. With the default ChatBubbleDelay of 3 the bubble is gone after 3.2 s.
    /// </summary>
    private void ShowChatDialogue(float delay)
    {
        ResetShowChatDialogue();
        chatBubbleShowAnimating = true;
        Vector3 endValue = Vector3.one;
        chatBubble.transform.DOScale(endValue, 0.2f).SetEase(Ease.OutBack);
        chatBubbleCanvasGroup.DOFade(0, 0.2f).SetDelay(delay).OnComplete(CloseChatDialogue);
    }

    /// <summary>
    /// Only deactivates the bubble; SetChatDialogue reactivates and reuses the same instance.
    /// </summary>
    private void CloseChatDialogue()
    {
        SetComponentVisibleFlag(m_chat_bubble_bit, false);
        chatBubbleShowAnimating = false;
        chatBubble.gameObject.SetActive(false);
    }

    /// <summary>
    /// An empty bundle name detaches the slot by firing the DestroyEvent of the current object, if
    /// it has one. Otherwise the prefab is loaded asynchronously with slotindex as the callback
    /// argument, and OnGameObjectLoaded places it. AttachedSlot must have an entry for slotindex.
    /// </summary>
    public void AttachHUDSlot(int slotindex, string assetbundle, string assetname)
    {
        if (string.IsNullOrEmpty(assetbundle))
        {
            SetComponentVisibleFlag(m_attach_slot_bit + slotindex, false);
            GameObject _go = AttachedSlot[slotindex];
            if (_go != null)
            {
                DestroyEvent _de = _go.GetComponent<DestroyEvent>();
                if (_de != null)
                {
                    _de.onDestroyEvent.Invoke();
                }
            }

        }
        else
        {
            SetComponentVisibleFlag(m_attach_slot_bit + slotindex, true);

            if (m_slotGOLoader == null)
            {
                m_slotGOLoader = new AssetMultiGameObjectRefLoader();
            }

            m_slotGOLoader.LoadGameObject(assetbundle, assetname, slotindex, OnGameObjectLoaded, true, 0, eABLoadPriority.eMid);
        }
    }
    /// <summary>
    /// Shows or hides the slot parent by scale. The sprite is loaded straight into the Image on
    /// that parent, and the loader is created on first use.
    /// </summary>
    public void AttachHUDSprite(int slotindex, string assetbundle, string assetname)
    {
        Transform p = SlotParents[slotindex];
        if (string.IsNullOrEmpty(assetbundle))
        {
            SetComponentVisibleFlag(m_parent_slot_bit + slotindex, false);
            p.transform.localScale = Vector3.zero;
        }
        else
        {
            SetComponentVisibleFlag(m_parent_slot_bit + slotindex, true);
            p.transform.localScale = Vector3.one;
            if (m_slotSpriteLoader == null)
            {
                m_slotSpriteLoader = new AssetMultiSpriteRefLoader();
            }
            m_slotSpriteLoader.LoadSpriteAsset(p.GetComponent<Image>(), 
                assetbundle, assetname, false, true, true, true);
        }
    }

    /// <summary>
    /// A null prefab is ignored. Any previous instance in the slot is destroyed immediately before
    /// the new one takes its place.
    /// </summary>
    protected void OnGameObjectLoaded(int args, GameObject prefab)
    {
        if (prefab == null)
        {
            return;
        }

        int slotindex = (int)args;
        GameObject newAttach = AttachedSlot[slotindex];
        if (newAttach != null)
        {
            GameObject.DestroyImmediate(newAttach);
        }

        GameObject go = GameObject.Instantiate(prefab) as GameObject;

        AttachedSlot[slotindex] = go;
        Transform p = SlotParents[slotindex];
        // A slot without a parent falls back to TopRoot.
        if (p == null)
        {
            p = TopRoot.transform;
        }
        // worldPositionStays false keeps the prefab's own local position and scale under the slot
        // parent.
        go.transform.SetParent(p, false);
        p.gameObject.SetActive(true);
    }
    /// <summary>
    /// args[0] carries the slot index. The sprite overrides the Image's sprite and the Image is
    /// resized to the sprite's native size.
    /// </summary>
    protected void OnSpriteLoaded(object[] args, Sprite prefab)
    {

        if (prefab == null)
        {
            return;
        }

        int slotindex = (int)args[0];
        Transform p = SlotParents[slotindex];
        Image image = p.GetComponent<Image>();
        image.overrideSprite = prefab;
        image.SetNativeSize();
        p.gameObject.SetActive(true);
    }

    public virtual void SetTime(int _time, object _backCallObj = null)
    {
    }
    public virtual void SetTaskState(int _taskState)
    {
    }
    protected virtual void FollowNameEnabled(bool enabled)
    {
    }
    public virtual void SetCountDown(int sec)
    {
    }
    public void SetDebug(string text)
    {
    }
    /// <summary>
    /// Runs only while enabled, that is, while some visibility bit is set. Running in LateUpdate
    /// places the HUD after the target has moved this frame.
    /// </summary>
    protected virtual void LateUpdate()
    {
        if (!mHasTarget)
        {
            Despawn();
            return;
        }

        if (!GameFrame.hasMapCamera || !GameFrame.hasUICamera)
        {
            return;
        }

        Vector3 targetPos = Vector3.zero;
        // World to screen through the map camera, then screen back to world through the UI camera,
        // so the HUD sits over the target on the UI layer.
        targetPos = GameFrame.mainMapCamera.WorldToScreenPoint(mTarget.BillBoardPosition);
        Vector3 position = GameFrame.UICamera.ScreenToWorldPoint(targetPos);
        this_transform.position = position;
        Vector3 tmppos = this_transform.localPosition;
        // Zeroing local z keeps the HUD in its parent's plane whatever depth the projection
        // returned.
        tmppos.z = 0;
        this_transform.localPosition = tmppos;
    }

    public void SetHPBarSprite(Sprite sp)
    {
        if (hpProgress != null)
        {
            hpProgress.SetProgressImage(sp);
        }
    }

    /// <summary>
    /// Only a negative f hides the bar and releases its bit; f = 0 keeps the bar's bit set. Each
    /// call snaps Value to the target and then animates to the same value, so the bar jumps rather
    /// than sliding.
    /// </summary>
    public void ShowSlotBar(int slotindex, float f, bool fadeout)
    {
        Transform p = SlotParents[slotindex];
        VELNOZOProgressbarBase _hpBar = p.GetComponent<VELNOZOProgressbarBase>();
        if (f < 0)
        {
            _hpBar.HideSelf();
            SetComponentVisibleFlag(m_parent_slot_bit + slotindex, false);
            return;
        }
        else
        {
            SetComponentVisibleFlag(m_parent_slot_bit + slotindex, true);
        }
        if (fadeout)
        {
            _hpBar.transform.localScale = Vector3.one;
            float delay = hp_display_delay;
            if (f <= 0)
            {
                delay = 0;
            }
            // A new callback replaces any earlier one and captures this call's slotindex.
            _hpBar.OnFadeoutFinish = new VELNOZOProgressbarBase.OnFinishDelegate(() =>
            {
                SetComponentVisibleFlag(m_parent_slot_bit + slotindex, false);
            });
            _hpBar.Fade(eFading.eOut, fadout_delay, delay);
            _hpBar.Value = (int)(f * _hpBar.Max);
            _hpBar.Animate((int)(f * _hpBar.Max), -1);

        }
        else
        {
            // With fadeout false and f = 0, the bar is scaled to zero but its bit stays set.
            if (f <= 0)
            {
                _hpBar.transform.localScale = Vector3.zero;
            }
            else
            {
                _hpBar.transform.localScale = Vector3.one;
                _hpBar.CancelFadeout();
                _hpBar.Value = (int)(f * _hpBar.Max);
                _hpBar.Animate((int)(f * _hpBar.Max), -1);
            }
        }
    }

    public virtual void SetGuildText(string GuildName, string GuildPos)
    {

    }

    public virtual void SetTouXian(bool isShow, string str1, string str2, string str3)
    {

    }

    public virtual void SetHUDActive(int arg)
    {

    }

    public virtual void SetDelayTime(int arg)
    {

    }

    public virtual void SetPrefix(bool isShow, string str)
    {

    }

    /// <summary>
    /// A respawned HUD is enabled again so LateUpdate can run before any bit is set.
    /// </summary>
    public override void Respawn()
    {
        base.Respawn();
        this.enabled = true;
    }

    /// <summary>
    /// Attached objects are only deactivated; OnGameObjectLoaded destroys them when the slot is
    /// refilled. Loaders are disposed and nulled so the next attach creates fresh ones.
    /// </summary>
    public override void Despawn()
    {
        if (AttachedSlot != null)
            for (int i = 0; i < AttachedSlot.Length; i++)
            {
                if (AttachedSlot[i] != null)
                    AttachedSlot[i].SetActive(false);
            }
        firstSetHP = true;
        firstSetMP = true;
        NameText.text = string.Empty;
        if (hpProgress)
        {
            hpProgress.HideSelf();
        }
        this.enabled = false;
        if (m_slotGOLoader != null)
        {
            m_slotGOLoader.Dispose();
            m_slotGOLoader = null;
        }
        if (m_slotSpriteLoader != null)
        {
            m_slotSpriteLoader.Dispose();
            m_slotSpriteLoader = null;
        }
        m_component_flag = 0;
        base.Despawn();
    }

    /// <summary>
    /// Example: with flag 0b101 (HP and name), clearing bit 0 leaves 0b100 and the component stays
    /// enabled; clearing bit 2 next leaves 0 and disables it.
    /// </summary>
    protected void SetComponentVisibleFlag(int bit, bool flag)
    {
        if (flag)
        {
            this.enabled = true;
            m_component_flag |= 1 << bit;
        }
        else
        {
            m_component_flag &= ~(1 << bit);
            if (m_component_flag == 0)
            {
                this.enabled = false;
            }
        }
    }

    public void KillEmotTweens()
    {
    }

    public void StartEmot(int icon, float duration = 0)
    {
    }

    public void EndEmot(int icon)
    {
    }
}
