/*
 * Binds a VELNOZO UI window to a Lua table set by SetScriptObject. Start, OnEnable and OnDisable
 * reach that table only when SetupMonoEvent has enabled them. The CallLua and Call helpers forward
 * named calls to it and do nothing without a table or while IsKilling. Each instance joins a
 * static ObjectLookup on Awake and leaves it on OnDestroy. The rest exposes inspector-assigned
 * prefab, sprite and animation arrays by index, timers, behaviour-tree groups, and
 * show/hide/destroy handling built on a CanvasGroup, an off-screen offset and the close flag that
 * CloseSelf reads. A 3D-view subclass toggles cameras and raycasters instead whenever
 * TweenUITransitionList is empty.
 */
using VELNOZO;
using Loaders;
using LuaInterface;
using UnityCommon;
using UnityEngine;
using Followers;
using BehaviorDesigner.Runtime;
using UnityEngine.UI;
using System;
using Common;
using AdvancedInspector;

namespace Lua
{
    public class VELNOZOWindowLua : VELNOZOWindowBase, IObjectLookupItem
    {
        [NoToLua]
        [SerializeField, Group("通用设置"), Descriptor("是否全屏")]
        public bool FullScreen;
        [NoToLua]
        [SerializeField, Group("通用设置"), Descriptor("画布Index")]
        public int CanvasIndex;
        [NoToLua]
        [SerializeField, Group("通用设置"), Descriptor("关联的AssetBundleName")]
        public string refAssetBundleName;
        [NoToLua]
        [Group("通用设置")]
        public string LuaEventName = "OnEvent";

        [NoToLua]
        [SerializeField, Group("预置"), Descriptor("预置Transform")]
        public Transform[] TransformPrefabArray;

        [NoToLua]
        [SerializeField, Group("预置"), Descriptor("预置Sprite")]
        public Sprite[] SpritePrefabArray;

        [NoToLua]
        [SerializeField, Group("预置"), Descriptor("预置SpriteAnimation")]
        public SpriteAnimation[] SpriteAnimationPrefabArray;

        [NoToLua]
        [Group("快速访问"), Descriptor("ChildAnimatorArray")]
        public Animator[] ChildAnimatorArray;

        /// <summary>
        /// The Lua-side object for this window. It is null until SetScriptObject and again after
        /// UnBindLua, and every forwarding method checks it first.
        /// </summary>
        protected IScriptStringKeyObject _luaRefTable;

        const string keyOnStartEvent = "Start";
        const string keyOnDisableEvent = "OnDisable";
        const string keyOnEnableEvent = "OnEnable";

        /// <summary>
        /// Set by SetupMonoEvent and false until then. Each flag decides whether the matching Unity
        /// callback is forwarded to Lua.
        /// </summary>
        bool _startEventFlag;
        bool _onEnableEventFlag;
        bool _onDisableEventFlag;

        [NoToLua, NonSerialized]
        protected AssetRefHolder m_assetRef = new AssetRefHolder();
        /// <summary>
        /// A registry shared by all window instances, which GetObject uses to turn an id back into
        /// a window.
        /// </summary>
        static private ObjectLookup sLookup = new ObjectLookup();
        [NoToLua]
        public static bool GetObject(int id, out VELNOZOWindowLua result)
        {
            IObjectLookupItem unknown;
            if (sLookup.Get(id, out unknown))
            {
                // Only this class adds entries to the private sLookup, in Awake, so the cast
                // holds.
                result = (VELNOZOWindowLua)unknown;
                return true;
            }
            result = null;
            return false;
        }

        #region API

        [NoToLua]
        public int objectLookupID { get; set; }

        /// <summary>
        /// spid indexes SpritePrefabArray, and native resizes the child's Image to the sprite's own
        /// size.
        /// </summary>
        public void SetChildSpriteByPrefabIndex(int index, int spid, bool native)
        {
            SetChildSprite(index, SpritePrefabArray[spid], native);
        }

        public VELNOZOWindowLua GetChildWindowLua(int index)
        {
            return GetChildTransform(index).GetComponent<VELNOZOWindowLua>();
        }

        /// <summary>
        /// Plays the spid-th SpriteAnimation and then sets looping on the frames now current. A
        /// child without a SpriteAnimationPlayer is left alone.
        /// </summary>
        public void SetChildSpriteAnimationPrefabIndex(int index, int spid, bool loop)
        {
            SpriteAnimationPlayer spa = GetChildTransform(index).GetComponent<SpriteAnimationPlayer>();
            if (spa != null)
            {
                spa.PlayAnimation(SpriteAnimationPrefabArray[spid]);
                spa.CurrentFrames.loop = loop;
            }
        }

        public void StopChildSpriteAnimation(int index)
        {
            SpriteAnimationPlayer spa = GetChildTransform(index).GetComponent<SpriteAnimationPlayer>();
            if (spa != null)
            {
                spa.DisableVisible();
            }
        }

        protected void SetChildSprite(int index, Sprite sp, bool native)
        {
            UnityEngine.UI.Image item = GetChildTransform(index).GetComponent<UnityEngine.UI.Image>();
            // Sets overrideSprite, so the Image's assigned sprite stays underneath, whereas
            // SetChildImageSprite replaces sprite itself.
            item.overrideSprite = sp;
            if (native)
                item.SetNativeSize();
        }

        public void SetChildAnimator(int index, int nStateID)
        {
            // index refers to ChildAnimatorArray, not to the child transforms. The animator is
            // enabled before the break trigger and state id are set on it.
            Animator animator = ChildAnimatorArray[index];
            animator.enabled = true;
            animator.SetTrigger(ActorStateMachineControllerBase.triggerBreakHash);
            animator.SetInteger(ActorStateMachineControllerBase.stateIDHash, nStateID);
        }
        #endregion

        public virtual void SetScriptObject(IScriptStringKeyObject table)
        {
            _luaRefTable = table;
        }

        protected override void Awake()
        {
            sLookup.OnAwake(this);
        }

        protected override void Start()
        {
            // Forwarded only if SetupMonoEvent enabled it before Unity called Start and a table is
            // bound.
            if (!_startEventFlag) return;
            if (_luaRefTable == null) return;

            _luaRefTable.Call(keyOnStartEvent);
        }

        protected override void OnDestroy()
        {
            // Asset references and the lookup entry are released before the base teardown. The Lua
            // table is disposed only while LuaClient.Instance exists. The LUA_DESTROY message goes
            // out whenever a table was still bound.
            m_assetRef.Dispose();

            sLookup.OnDestroy(this);

            TransformPrefabArray = null;
            SpritePrefabArray = null;

            base.OnDestroy();

            if (_luaRefTable == null) return;

            if (LuaClient.Instance != null)
            {
                _luaRefTable.Dispose();
                _luaRefTable = null;
            }
            GameCore.MsgDispatcher.SendMessage(GameCore.GlobalEventType.LUA_DESTROY);
        }

        protected override void OnEnable()
        {
            if (!_onEnableEventFlag) return;
            if (_luaRefTable == null) return;

            _luaRefTable.Call(keyOnEnableEvent);
        }

        protected override void OnDisable()
        {
            // When no LuaClient.Instance exists, nothing is forwarded regardless of the flag.
            if (LuaClient.Instance != null)
            {
                if (!_onDisableEventFlag) return;
                if (_luaRefTable == null) return;

                _luaRefTable.Call(keyOnDisableEvent);
            }
        }

        /// <summary>
        /// Must be called before Start or OnEnable for those first events to reach Lua, because
        /// each flag is read only when its callback fires.
        /// </summary>
        public void SetupMonoEvent(bool _start, bool _destroy, bool _enable, bool _disable)
        {
            _startEventFlag = _start;
            _onEnableEventFlag = _enable;
            _onDisableEventFlag = _disable;
        }

        #region 对lua开放的接口
        /// <summary>
        /// 解绑本地Lua文件
        /// </summary>
        public void UnBindLua()
        {
            if (_luaRefTable != null)
            {
                _luaRefTable.Dispose();
                _luaRefTable = null;
            }
        }

        [NoToLua]
        public void CallLuaFunction(string args)
        {
            // Like every forwarding method here, this drops the call when no table is bound or the
            // window IsKilling.
            if (_luaRefTable == null) return;
            if (IsKilling) return;

            _luaRefTable.Call(args);
        }

        [NoToLua]
        public void CallLuaFunction_s1(string args0, string args1)
        {
            if (_luaRefTable == null) return;
            if (IsKilling) return;

            _luaRefTable.Call(args0, args1);
        }

        /// <summary>
        /// Every CallLuaEvent overload sends to the Lua function named by LuaEventName, "OnEvent"
        /// unless changed in the inspector.
        /// </summary>
        [NoToLua]
        public void CallLuaEvent(bool args)
        {
            CallLuaBool(LuaEventName, args);
        }

        [NoToLua]
        public void CallLuaEvent(int args)
        {
            CallLuaInt(LuaEventName, args);
        }

        [NoToLua]
        public void CallLuaEvent(Vector2 args)
        {
            CallLuaVector2(LuaEventName, args);
        }

        [NoToLua]
        public void CallLuaEvent(string args)
        {
            CallLuaString(LuaEventName, args);
        }

        [NoToLua]
        public void CallLuaEvent(float args)
        {
            CallLuaFloat(LuaEventName, args);
        }

        [NoToLua]
        public void CallLuaBool(string arg0, bool arg1)
        {
            if (_luaRefTable == null) return;
            if (IsKilling) return;

            _luaRefTable.Call(arg0, arg1);
        }

        internal void CallLuaInt(string arg0, int arg1)
        {
            if (_luaRefTable == null) return;
            if (IsKilling) return;

            _luaRefTable.Call(arg0, arg1);
        }

        internal void CallLuaVector2(string arg0, Vector2 arg1)
        {
            if (_luaRefTable == null) return;
            if (IsKilling) return;

            _luaRefTable.Call(arg0, arg1);
        }

        internal void CallLuaString(string arg0, string arg1)
        {
            if (_luaRefTable == null) return;
            if (IsKilling) return;

            _luaRefTable.Call(arg0, arg1);
        }

        internal void CallLuaFloat(string arg0, float arg1)
        {
            if (_luaRefTable == null) return;
            if (IsKilling) return;

            _luaRefTable.Call(arg0, arg1);
        }

        /// <summary>
        /// The generic Call overloads pass one to five arguments unchanged to the Lua function of
        /// that name, under the same table and IsKilling checks.
        /// </summary>
        [NoToLua]
        public void Call<T0>(string name, T0 val0)
        {
            if (_luaRefTable == null) return;
            if (IsKilling) return;

            _luaRefTable.Call(name, val0);
        }

        [NoToLua]
        public void Call<T0, T1>(string name, T0 val0, T1 val1)
        {
            if (_luaRefTable == null) return;
            if (IsKilling) return;

            _luaRefTable.Call(name, val0, val1);
        }

        [NoToLua]
        public void Call<T0, T1, T2>(string name, T0 val0, T1 val1, T2 val2)
        {
            if (_luaRefTable == null) return;
            if (IsKilling) return;

            _luaRefTable.Call(name, val0, val1, val2);
        }

        [NoToLua]
        public void Call<T0, T1, T2, T3>(string name, T0 val0, T1 val1, T2 val2, T3 val3)
        {
            if (_luaRefTable == null) return;
            if (IsKilling) return;

            _luaRefTable.Call(name, val0, val1, val2, val3);
        }

        public void Call<T0, T1, T2, T3, T4>(string name, T0 val0, T1 val1, T2 val2, T3 val3, T4 val4)
        {
            if (_luaRefTable == null) return;
            if (IsKilling) return;

            _luaRefTable.Call(name, val0, val1, val2, val3, val4);
        }

        /// <summary>
        /// A uint index cannot be negative, so the Length comparison is the only bound needed. A
        /// null array or an index past the end returns null; for example, index 3 on a 3-element
        /// array gives null.
        /// </summary>
        public Transform GetPrefabTransform(uint index)
        {
            if (TransformPrefabArray == null) return null;
            if (TransformPrefabArray.Length > index) return TransformPrefabArray[index];
            return null;
        }

        public RectTransform GetPrefabRectTransform(uint index)
        {
            var comp = GetPrefabTransform(index);
            if (comp == null) return null;
            // Returns null when the prefab's Transform is not a RectTransform.
            return comp as RectTransform;
        }

        public GameObject GetPrefabGameObject(uint index)
        {
            var comp = GetPrefabTransform(index);
            if (comp == null) return null;
            return comp.gameObject;
        }

        public GameEffects.EffectObjectBase GetPrefabEffectObjectBase(uint index)
        {
            var comp = GetPrefabTransform(index);
            if (comp == null) return null;
            return comp.gameObject.GetComponent<GameEffects.EffectObjectBase>();
        }

        public Sprite GetPrefabSprite(uint index)
        {
            if (SpritePrefabArray == null) return null;
            if (SpritePrefabArray.Length > index) return SpritePrefabArray[index];
            return null;
        }

        public void FindAndSetImageSpriteFromPrefab(string name, uint index, bool nativeSize)
        {
            // transform.Find looks up a direct child by name, or a deeper one by a slash-separated
            // path.
            UnityEngine.UI.Image comp = transform.Find(name).GetComponent<UnityEngine.UI.Image>();
            SetImageSpriteFromPrefab(comp, index, nativeSize);
        }

        public void SetImageSpriteFromPrefab(UnityEngine.UI.Image comp, uint index, bool nativeSize)
        {
            comp.overrideSprite = GetPrefabSprite(index);
            if (nativeSize)
                comp.SetNativeSize();
        }

        public void SetChildImageSprite(int childIndex, uint spriteIndex, bool isNative)
        {
            Transform child = GetChildTransform(childIndex);
            if (child == null) return;

            // Unlike SetImageSpriteFromPrefab, this leaves the Image unchanged when the child or
            // sprite is missing, and it sets sprite rather than overrideSprite.
            Sprite sp = GetPrefabSprite(spriteIndex);
            if (sp == null) return;

            UnityEngine.UI.Image comp = child.GetComponent<UnityEngine.UI.Image>();
            comp.sprite = sp;
            if (isNative)
            {
                comp.SetNativeSize();
            }
        }

        #endregion

        protected TimerComponent mTimerObject = null;

        public uint StartTimer(float interval, uint count, TimerComponent.TimeDelegate callback)
        {
            // The TimerComponent is added on first use and reused afterwards. StopTimer and
            // StopAllTimers do nothing before any timer was started.
            if (mTimerObject == null)
            {
                mTimerObject = base.gameObject.AddComponent<TimerComponent>();
            }
            return mTimerObject.StartTimer(interval, count, callback);
        }

        public void StopTimer(uint id)
        {
            if (mTimerObject != null)
            {
                mTimerObject.StopTimer(id);
            }
        }

        public void StopAllTimers()
        {
            if (mTimerObject != null)
            {
                mTimerObject.StopAllTimers();
            }
        }

        public void StartBehaviorTree(int groupID)
        {
            // Only Behavior components on this GameObject whose Group equals groupID are affected,
            // and other groups keep running.
            Behavior[] behaviors = GetComponents<Behavior>();
            if (behaviors == null)
                return;

            for (int i = 0; i < behaviors.Length; ++i)
            {
                Behavior item = behaviors[i];
                if (item.Group == groupID)
                    item.EnableBehavior();
            }
        }

        public void DisableBehaviorTree(int groupID, bool paused)
        {
            Behavior[] behaviors = GetComponents<Behavior>();
            if (behaviors == null)
                return;

            for (int i = 0; i < behaviors.Length; ++i)
            {
                Behavior item = behaviors[i];
                if (item.Group == groupID)
                    item.DisableBehavior(paused);
            }
        }

        public void RestartBehaviorTree(int groupID)
        {
            Behavior[] behaviors = GetComponents<Behavior>();
            if (behaviors == null)
                return;

            for (int i = 0; i < behaviors.Length; ++i)
            {
                Behavior item = behaviors[i];
                if (item.Group == groupID)
                {
                    // DisableBehavior is called here without a paused argument, while
                    // DisableBehaviorTree passes the caller's flag through.
                    item.DisableBehavior();
                    item.EnableBehavior();
                }
            }
        }

        public void SetChildListDataProp(int index, DataProp[] prop, int extra)
        {
            Transform child = GetChildTransform(index);
            // The child must carry a component implementing IListDataPropSetter, and prop and
            // extra are handed to it as given.
            IListDataPropSetter comp = child.GetComponent<IListDataPropSetter>();
            comp.SetListDataPropItem(prop, extra);
        }

        private bool m_hasCanvasGroup;
        private CanvasGroup m_canvasGroup;
        private bool m_wasCanvasGroupBlocksRaycasts = true;

        /// <summary>
        /// The CanvasGroup is looked up only once. If one already existed, its blocksRaycasts value
        /// is remembered so showing restores it. Otherwise a new one is added, and the value to
        /// restore stays true.
        /// </summary>
        private void GetCanvasGroup()
        {
            if (!m_hasCanvasGroup)
            {
                m_hasCanvasGroup = true;
                m_canvasGroup = base.GetComponent<CanvasGroup>();
                if (m_canvasGroup == null)
                {
                    m_canvasGroup = base.gameObject.AddComponent<CanvasGroup>();
                }
                else
                {
                    m_wasCanvasGroupBlocksRaycasts = m_canvasGroup.blocksRaycasts;
                }
            }
        }

        /// <summary>
        /// Acts on the close flag set beforehand. eDestroy destroys the GameObject and eActive
        /// deactivates it. eVisible keeps the window active but shifts it by OUT_OF_VIEW_3D, and
        /// mIsVisibleCull makes sure the shift happens only once however often this runs. Any other
        /// flag does nothing.
        /// </summary>
        internal override void CloseSelf()
        {
            if (mCurrentCloseState == WindowCloseFlag.eDestroy)
            {
                UnityEngine.Object.Destroy(gameObject);
            }
            else if (mCurrentCloseState == WindowCloseFlag.eActive)
            {
                WindowAnimation = WindowBehaviorState.eHide;
                gameObject.SetActive(false);
            }
            else if (mCurrentCloseState == WindowCloseFlag.eVisible)
            {
                WindowAnimation = WindowBehaviorState.eHide;
                if (mIsVisibleCull == false)
                {
                    mIsVisibleCull = true;
                    transform.localPosition -= OUT_OF_VIEW_3D;
                }
            }
            else
            {
                // 不销毁
            }
        }

        public virtual void SetVisible(bool val)
        {
            // Calls with the current value return here, so the offset and raycast changes below
            // happen only on a real change.
            if (mIsVisible == val) return;

            if (IsKilling)
            {
                CancelKillSelf();
            }

            mIsVisible = val;

            GetCanvasGroup();

            if (mIsVisible)
            {
                // Showing restores the remembered raycast setting and adds back the same
                // OUT_OF_VIEW_3D offset that CloseSelf subtracted, then clears the close flag.
                m_canvasGroup.blocksRaycasts = m_wasCanvasGroupBlocksRaycasts;

                if (mIsVisibleCull == true)
                {
                    mIsVisibleCull = false;
                    transform.localPosition += OUT_OF_VIEW_3D;
                }

                mCurrentCloseState = WindowCloseFlag.eNone;

                DoShowAnimation();
            }
            else
            {
                m_canvasGroup.blocksRaycasts = false;

                // Hiding blocks input at once and records eVisible for CloseSelf. With
                // WindowKillTime at zero or below, CloseSelf shifts the window off-screen right
                // away; otherwise the close animation runs instead.
                mCurrentCloseState = WindowCloseFlag.eVisible;
                if (WindowKillTime > 0f)
                {
                    DoCloseAnimation();
                }
                else
                {
                    CloseSelf();
                }
            }
        }

        public virtual void SetActive(bool val)
        {
            if (gameObject.activeSelf == val) return;

            if (IsKilling)
            {
                CancelKillSelf();
            }

            gameObject.SetActive(val);
        }

        public void DestroySelf()
        {
            // While a kill is pending, destruction is deferred by switching the close flag to
            // eDestroy, which CloseSelf acts on.
            if (IsKilling)
            {
                mCurrentCloseState = WindowCloseFlag.eDestroy;
            }
            else
            {
                UnityEngine.Object.Destroy(gameObject);
            }
        }

        [NoToLua]
        public void PlayPreloadSound(string soundName)
        {
            GameCore.SoundManager.Instance.PlayPreloadEffect(soundName);
        }

        [NoToLua]
        public void PlaySoundEffect(int id)
        {
            GameCore.SoundManager.Instance.PlayEffect(id, false, 0);
        }

        public GameObject InstantiatePrefab(uint childIndex, uint parentIndex)
        {
            // Clones prefab childIndex under prefab parentIndex and keeps its local transform
            // values, since worldPositionStays is false. Both indices must name RectTransform
            // prefabs.
            RectTransform trans1 = GetPrefabRectTransform(childIndex);
            RectTransform trans2 = GetPrefabRectTransform(parentIndex);
            RectTransform retTransform = GameObject.Instantiate(trans1) as RectTransform;
            retTransform.SetParent(trans2, false);
            return retTransform.gameObject;
        }

        public void SetChildSpriteRenderByIndex(int index, int spid)
        {
            SpriteRenderer sp = GetChildTransform(index).GetComponent<SpriteRenderer>();
            // Sets a SpriteRenderer rather than a UI Image, taking spid from SpritePrefabArray.
            sp.sprite = SpritePrefabArray[spid];
        }
    }

    public class VELNOZOWindowLua3DView : VELNOZOWindowLua
    {
        [Group("多层")]
        public System.Collections.Generic.List<VELNOZOWindowLua> m_Layers = new System.Collections.Generic.List<VELNOZOWindowLua>();
        [Group("多层")]
        public System.Collections.Generic.List<Camera> m_Cameras = new System.Collections.Generic.List<Camera>();
        [Group("多层")]
        public System.Collections.Generic.List<GraphicRaycaster> m_Raycasters = new System.Collections.Generic.List<GraphicRaycaster>();

        protected override void Awake()
        {
            base.Awake();
        }

        public override void SetVisible(bool val)
        {
            // With no tween transitions, the 3D view only enables or disables its cameras and
            // skips the base handling of canvas group, offset and close flag.
            if (TweenUITransitionList.Count == 0)
            {
                for (int i = 0; i < m_Cameras.Count; i++)
                {
                    m_Cameras[i].enabled = val;
                }
            }
            else
            {
                base.SetVisible(val);
            }
        }

        public override void SetActive(bool val)
        {
            // Under the same rule, the camera GameObjects and raycasters are toggled, while this
            // window's own GameObject keeps its active state.
            if (TweenUITransitionList.Count == 0)
            {
                for (int i = 0; i < m_Cameras.Count; i++)
                {
                    m_Cameras[i].gameObject.SetActive(val);
                }
                for (int i = 0; i < m_Raycasters.Count; i++)
                {
                    m_Raycasters[i].enabled = val;
                }
            }
            else
            {
                base.SetActive(val);
            }
        }
    }
}
