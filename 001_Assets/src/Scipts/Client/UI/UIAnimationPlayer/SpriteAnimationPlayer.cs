/*
 * Plays a frame-by-frame sprite animation on a UI Image, advancing through the frames of a
 * SpriteAnimation in Update according to each frame's own delay. Frames arrive either directly
 * through PlayAnimation, or by name through Load. Load finds the asset bundle through SpriteConfig
 * and loads it asynchronously through the base loader, and OnAssetLoaded then starts playback.
 * CurrentFrameIndex doubles as the player state: 0 or more is the frame on screen, -1 is idle or
 * waiting for a load, and -255 is stopped. Any Load that arrives before Start is queued in
 * animationLoad and issued by Start.
 */
using Loaders;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Networking;
using UnityEngine.Events;
using AdvancedInspector;
using LuaInterface;
using System;


public class SpriteAnimationPlayer : AssetRefLoaderGenericMono<SpriteAnimation>
{

    /// <summary>
    /// Both markers are negative, so Update skips advancing for either. NONE follows a finished
    /// non-looping run or a pending load. STOP follows an explicit stop and also makes a late
    /// OnAssetLoaded return without playing.
    /// </summary>
    const int ANIMATION_NONE = -1;
    const int ANIMATION_STOP = -255;

    [GroupAttribute("动画配置")]
    public Image visualize;

    [GroupAttribute("动画配置")]
    public bool IsSetNative;

    [GroupAttribute("动画配置")]
    public bool PlayWhenEnable;

    /// <summary>
    /// Index into CurrentFrames.spriteFrames of the frame on screen, or one of the negative state
    /// markers.
    /// </summary>
    [GroupAttribute("运行时参数")]
    [Inspect]
    [SerializeField]
    public int CurrentFrameIndex = -1;

    [GroupAttribute("运行时参数")]
    [Inspect]
    [SerializeField]
    [NoToLua]
    public SpriteAnimation CurrentFrames = null;

    /// <summary>
    /// Seconds spent on the current frame; reset to 0 whenever the frame advances or playback
    /// restarts.
    /// </summary>
    [GroupAttribute("运行时参数")]
    [Inspect]
    protected float FrameTimePassed = 0.0f;

    protected RectTransform m_thisRectTransform;

    protected int animationID = -1;

    public UnityEvent CompleteCallback;

    public bool isOverridePivot;

    /// <summary>
    /// Holds {bundle name, animation name} when Load runs before Start; emptied once Start has
    /// issued the load.
    /// </summary>
    [GroupAttribute("运行时参数")]
    [Inspect]
    [NoToLua]
    public string[] animationLoad = null;

    protected bool _hasStarted = false;

    public void PlayAnimation(SpriteAnimation spriteAnin)
    {
        // Releases whatever the loader holds and clears any queued load, so Start won't replace
        // frames supplied directly here.
        m_assetRefHolder.OnDespawn(); 
        animationLoad = CommonDefines.emptyStringArray;
        PlayAnimation_Impl(spriteAnin);
    }

    protected void PlayAnimation_Impl(SpriteAnimation spriteAnin)
    {
        // Restarts at frame 0 and shows it at once, so the animation needs at least one frame.
        // Enabling the component lets Update advance it.
        spriteAnin.Initialize();
        CurrentFrameIndex = 0;
        FrameTimePassed = 0.0f;

        this.enabled = true;
        visualize.enabled = true;
        CurrentFrames = spriteAnin;
        var spriteFrame = CurrentFrames.spriteFrames[0];
        visualize.overrideSprite = spriteFrame.sprite;

        if (IsSetNative)
        {
            visualize.SetNativeSize();
        }

        if (isOverridePivot)
        {
            m_thisRectTransform.pivot = spriteFrame.pivot;
        }
    }

    void StopAnimation()
    {
        // Besides hiding the image, STOP makes a pending OnAssetLoaded ignore its result.
        CurrentFrameIndex = ANIMATION_STOP;
        visualize.enabled = false;
        visualize.overrideSprite = null;
    }

    public void DisableVisible()
    {
        StopAnimation();
        CurrentFrames = null;
        OnDisable();
    }

    public void Load(string animation)
    {
        // An animation name with no lookup entry leaves the current state untouched.
        SpriteAnimationLookupData data = SpriteConfig.Instance().LookupSpriteAnimation(animation);
        if (data != null)
        {
            Load(data.assetbundlename, animation);
        }
    }

    public void Load(string assetbundlename, string animationName)
    {
        // Hiding the image and setting -1 pauses the old animation until the new asset arrives.
        visualize.enabled = false;

        CurrentFrameIndex = -1;
        // Before Start, the request is only queued and the component enabled so that Start runs
        // and issues it.
        if(!_hasStarted)
        {
            animationLoad = new string[]{ assetbundlename,animationName };
            enabled = true;
            return;
        }

        LoadAsset(assetbundlename, animationName, new LoadAssetCallback<SpriteAnimation>(OnAssetLoaded));
    }

    [NoToLua]
    public void OnAssetLoaded(object[] args,SpriteAnimation go)
    {
        if (CurrentFrameIndex == ANIMATION_STOP)   //如果关闭了动画则从脚本返回
        {
            return;
        }

        CurrentFrameIndex = 0;
        FrameTimePassed = 0;
        visualize.enabled = true;
        PlayAnimation_Impl(go);
        if (IsSetNative)
        {
            visualize.SetNativeSize();
        }
    }

    /// <summary>
    /// The cached RectTransform is used when isOverridePivot copies each frame's pivot.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        m_thisRectTransform = this.GetComponent<RectTransform>();
    }

    protected void Start()
    {
        InitAnimationState();
    }

    /// <summary>
    /// With a queued request, Start loads it unless the player was stopped meanwhile. Without one,
    /// frames already assigned start at frame 0 if idle. If there are no frames at all, the player
    /// is set to STOP so Update does nothing.
    /// </summary>
    void InitAnimationState()
    {
        _hasStarted = true;
        if (animationLoad.Length > 0)
        {
            if (CurrentFrameIndex != ANIMATION_STOP)
            {
                if (CurrentFrameIndex > -1)
                {
                    CurrentFrameIndex = -1;
                }

                LoadAsset(animationLoad[0], animationLoad[1], new LoadAssetCallback<SpriteAnimation>(OnAssetLoaded));
            }

            // Emptied even when the load was skipped because of STOP.
            animationLoad = CommonDefines.emptyStringArray;
        }
        else
        {
            if (null != CurrentFrames)
            {
                if (CurrentFrameIndex == ANIMATION_NONE)
                    CurrentFrameIndex = 0;
            }
            else
            {
                CurrentFrameIndex = ANIMATION_STOP;
            }
        }
    }

    void Update()
    {
        if (CurrentFrameIndex < 0)
        {
            return;
        }

        if (CurrentFrames == null)
        {
            Debug.LogErrorFormat("{0} CurrentFrames == null CurrentFrameIndex {1} assetRef = {2}",name,CurrentFrameIndex, assetRef == null?"null":assetRef.name);
            StopAnimation();
            return;
        }

        var spriteFrameArray = CurrentFrames.spriteFrames;
        var spriteFrame = spriteFrameArray[CurrentFrameIndex];

        // A frame changes once the accumulated time exceeds its deltaTime. For example, with
        // deltaTime 0.1 at 60 fps (about 0.0167 s a tick), the frame changes on the 7th Update
        // (0.1167 > 0.1). Because the counter then resets to 0, the overshoot is not carried over.
        FrameTimePassed += Time.deltaTime;
        if (FrameTimePassed > spriteFrame.deltaTime)
        {
            ++CurrentFrameIndex;

            if (CurrentFrameIndex == spriteFrameArray.Count)
            {
                // Looping animations raise CompleteCallback on every wrap back to frame 0.
                if (CurrentFrames.loop)
                {
                    CurrentFrameIndex = 0;

                    if (null != CompleteCallback)
                    {
                        CompleteCallback.Invoke();
                        // A listener may have stopped the animation or started a load, which makes
                        // the index negative; returning here avoids reading a frame with it.
                        if (CurrentFrameIndex < 0)
                        {
                            return;
                        }
                    }
                }
                else
                {
                    // Non-looping runs end hidden, not held on the last frame, and only then raise
                    // the callback.
                    CurrentFrameIndex = ANIMATION_NONE;   //改成do-nothing
                    visualize.enabled = false;
                    if (null != CompleteCallback)
                    {
                        CompleteCallback.Invoke();
                    }
                    return;
                }
            }

            var nextSpriteFrame = spriteFrameArray[CurrentFrameIndex];
            visualize.overrideSprite = nextSpriteFrame.sprite;

            if (!visualize.isActiveAndEnabled)
            {
                visualize.enabled = true;
            }

            // Native size is applied if either this component or the animation asset asks for it.
            if (IsSetNative || CurrentFrames.isSetNative)
            {
                visualize.SetNativeSize();
            }

            if (isOverridePivot)
            {
                m_thisRectTransform.pivot = nextSpriteFrame.pivot;
            }

            FrameTimePassed = 0;
        }
    }

    public void SetSpriteAniCompleteCallback(UnityAction e)
    {
        // Passing null removes every listener. Otherwise listeners accumulate, so repeated calls
        // with the same action add it more than once.
        if (e == null)
        { 
            this.CompleteCallback.RemoveAllListeners();
        }
        else
        {
            this.CompleteCallback.AddListener(e);
        }
    }

    /// <summary>
    /// Loads by the id's decimal text but does not record the id; CheckWantToLoad compares against
    /// the value stored by SetAnimationId.
    /// </summary>
    public void SetAnimationID(int animationID)
    {
        string idstr = animationID.ToString();
        this.Load(idstr);
    }

    public void SetAnimationId(int id)
    {
        this.animationID = id;
    }

    /// <summary>
    /// Returns false only when the recorded id matches and frames are already loaded.
    /// </summary>
    public bool CheckWantToLoad(int animationId)
    {
        bool bload = true;
        if (this.animationID == animationId && this.CurrentFrames != null)
        {
            bload = false;
        }
        return bload;
    }

    public void ReplayAnimation()
    {
        if(null == CurrentFrames)
        {
            return;
        }

        PlayAnimation_Impl(CurrentFrames);
    }

    public void DestoryAsset()
    { 
        if (this.CurrentFrames != null)
        { 
        }
    }

    public void UnLoadAnimationAsset()
    { 
    }

    /// <summary>
    /// Each time the component is enabled with frames present, playback restarts from frame 0.
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        if (CurrentFrames)
        {
            PlayAnimation_Impl(CurrentFrames);
        }
    }
}
