/*
 * Singleton that plays scripted cutscenes and the screen effects around them. StoryStart looks up
 * a movie config, picks the bundle for the player's job and loads it. The load callback
 * instantiates the prefab at the anchor object, shrinks normal monsters, disables the map camera
 * and runs the prefab's BehaviorTree; the tree's end restores the scene and reports the final
 * state through the stored callback. Letterbox bars with a skip button are loaded on demand while
 * the UI cameras are blanked, and the same button can cut a teleport ride short, placing the
 * player at a stored landing point. A static initializer builds the instance, so GUI_ROOT and both
 * tagged UI cameras must exist when the type is first used.
 */
#region
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using VELNOZO;
using Cameras;
using GameEffects;
using GameLogic;
using GameState;
using Loaders;
using ConfigData;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using NetWorkUnit;
#endregion

namespace Framework
{
    public class StorySystem
    {
        /// <summary>
        /// Story outcomes; IsPlayStory treats only eRunning as playing, and StartBlackSide sets
        /// eJump during a teleport.
        /// </summary>
        public enum eStoryState
        {
            eNone,
            eFail,
            eRunning,
            eSuccess,
            eRepeat,
            eJump,
        }

        public eStoryState CurrentStoryState;

        /// <summary>
        /// Movie configs keyed by story ID, each giving per-job bundle names and facing directions
        /// plus a type.
        /// </summary>
        private RawDataIntDictionary<ConfigData.movieconfig> m_cfg;

        /// <summary>
        /// Holds the ID only from a successful StoryStart until StoryEnv runs, which resets it to 0
        /// both when the story begins and when it ends.
        /// </summary>
        public int StoryID;

        /// <summary>
        /// Instantiated story prefab, destroyed by StoryEnv(false).
        /// </summary>
        private GameObject mStory;

        private GameObject mguiRoot;
        /// <summary>
        /// Anchor passed to StoryStart: the story root copies its transform, and when the config
        /// direction is positive it must carry a Creature to turn.
        /// </summary>
        private GameObject mPoint;


        string[] needCloseUINames = new string[] {"ScenceUIContain","BottomUIContain","DialogUIContain","WindowUIContain","ModelTipOnUITopContain","SystemTipContain","OverLayerContain"};
        /// <summary>
        /// Creatures shrunk for the story, filled by HideEntity and AddEntityToHide and restored by
        /// ShowEnity; cleared when a story starts and after it ends.
        /// </summary>
        List<Creature> needHideList = new List<Creature>();
        /// <summary>
        /// Effect handles that ClearEffects stops when the story is skipped.
        /// </summary>
        HashSet<int> mNeedDelEffectIDs = new HashSet<int>();

        protected AssetRefGameObjectLoader m_modelLoader;
        protected AssetRefGameObjectLoader m_storycanvasLoader;
        protected AssetRefGameObjectLoader m_jumpcanvasLoader;
        private static StorySystem instance = new StorySystem();

        Transform[] needCloseUIs;
        Transform mHUD;
        Camera mUICamera;
        Camera mUICameraBottom;
        /// <summary>
        /// Culling masks captured in the constructor and written back by ShowNormals(true) after
        /// they were zeroed.
        /// </summary>
        int mUICameraCullingMask;
        int mUICameraBottomCullingMask;
        /// <summary>
        /// Value returned by MaskWindow, passed back to UnMaskWindow to undo that mask.
        /// </summary>
        int currentMaskWindowValue;

        protected GameObject mBlackSideGo;
        protected Transform mUpSide;
        protected Transform mDownSide;
        protected Button mSkipCallBack;
        protected GameObject BackGroundGo;
        /// <summary>
        /// Bar slide time in seconds; StartBlackSide overwrites it on each call.
        /// </summary>
        protected float mDuration = 0.5f;

        /// <summary>
        /// Running story tree: while set, the skip button ends the story; while null, the button
        /// force-ends a teleport instead.
        /// </summary>
        BehaviorTree mCurrentBt;

        public StorySystem()
        {
            m_cfg = new RawDataIntDictionary<ConfigData.movieconfig>("config/rawdata/movieconfig",
                   movieconfig.MAXKEY, movieconfig.SPLITTER, movieconfig.CRC);
            mguiRoot = GameObject.Find("GUI_ROOT");
            needCloseUIs = new Transform[needCloseUINames.Length];
            // Any name not found under GUI_ROOT leaves a null entry.
            for(int i = 0; i < needCloseUIs.Length; i ++){
                needCloseUIs[i] = mguiRoot.transform.Find(needCloseUINames[i]);
            }
            mUICamera = GameObject.FindGameObjectWithTag("UI_Camera").GetComponent<Camera>();
            mUICameraBottom = GameObject.FindGameObjectWithTag("UI_Camera_Bottom").GetComponent<Camera>();
            mUICameraCullingMask = mUICamera.cullingMask;
            mUICameraBottomCullingMask = mUICameraBottom.cullingMask;
        }
        public static StorySystem Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Called with eFail if the prefab or its BehaviorTree is missing and with eSuccess when
        /// the tree ends; a missing config never calls it.
        /// </summary>
        System.Action<eStoryState> mOnStoryEnd = null;
        /// <summary>
        /// Config type of the current story; a value of 1 makes a skip send a server packet in
        /// SpecialWork.
        /// </summary>
        int storyType = 0;

        /// <summary>
        /// Starts loading a story unless one is running; the rest happens in OnGameObjectLoadFinish
        /// once the bundle arrives.
        /// </summary>
        public void StoryStart(GameObject go, int storyID, System.Action<eStoryState> OnStoryEnd)
        {
            mPoint = go;
            if (IsPlayStory())
            {
                Debug.LogError("story is playing!!");
                return;
            }

            movieconfig sconfig = m_cfg.Get(storyID, true);
            needHideList.Clear();

            CurrentStoryState = eStoryState.eNone;

            mOnStoryEnd = OnStoryEnd;

            PlayerAvatarControl.PlayerAvatar.StopAllCommands();

            // Exactly three bundles are required, indexed by job starting at 1: job 2 uses
            // bundleName[1] and direction[1].
            if (sconfig != null && sconfig.bundleName.Count == 3)
            {
                //一个剧情到时候换三个bundle
                int job = PlayerAvatarControl.PlayerAvatar.attribute.job;
                var BundleName = sconfig.bundleName[job - 1];
                int dir = sconfig.direction[job - 1];
                // A direction of 0 or less keeps the anchor's current facing.
                if(dir > 0)
                {
                    var creature = mPoint.GetComponent<Creature>();
                    creature.ChangeDir(dir, true);
                }
                storyType = sconfig.type;
                StoryID = storyID;

                if (m_modelLoader == null)
                {
                    m_modelLoader = new AssetRefGameObjectLoader();
                }
                // One loader is reused across stories, respawned before each load and despawned
                // when StoryEnv(false) destroys the story root.
                m_modelLoader.OnRespawn();
                m_modelLoader.LoadAsset(BundleName, null, OnGameObjectLoadFinish, null, false);
                // Persists the started ID for the selected role before the bundle has finished
                // loading.
                LocalCacheLastStoryID = storyID;
                return;
            }

            // Reached when the config is missing or does not list three bundles; the state stays
            // eNone and no callback fires.
            Debug.LogError("sconfig == null");
        }

        /// <summary>
        /// Switches the scene into or out of story mode: true disables the map camera and shrinks
        /// normal monsters, while false re-enables it, destroys the story root, restores shrunk
        /// entities and drops the tree reference. In both cases the anchor is reactivated and
        /// StoryID reset.
        /// </summary>
        public void StoryEnv(bool bStart)
        {
            MapCamera.Instance.EnableMapCamera(!bStart);

            if (mPoint != null)
            {
                mPoint.gameObject.SetActive(true);
            }

            if(!bStart)
            {
                mCurrentBt = null;
            }

            StoryID = 0;

            if (mStory != null)
            {
                if (!bStart)
                {
                    // Destroyed immediately rather than at frame end, then the loader is
                    // despawned.
                    GameObject.DestroyImmediate(mStory);
                    m_modelLoader.OnDespawn();
                }
            }

            if (bStart)
            {
                HideEntity(eEntityType.ENTITYTYPE_普通怪);
            }
            else
            {
                ShowEnity();
            }
        }

        /// <summary>
        /// Duplicate handles are ignored, so each effect is stopped once.
        /// </summary>
        public void AddEffectID(int Handle)
        {
            if(!mNeedDelEffectIDs.Contains(Handle))
            {
                mNeedDelEffectIDs.Add(Handle);
            }
        }

        public void ClearEffects()
        {
            foreach (var effectID in mNeedDelEffectIDs)
            {
                GameEffectMgr.Instance.StopEffect(effectID);
            }
            mNeedDelEffectIDs.Clear();
        }

        /// <summary>
        /// The entity query fills needHideList by reference; only objects that are currently active
        /// get shrunk.
        /// </summary>
        public void HideEntity(eEntityType hideType)
        {
            EntityManager.Instance.FindClosestEntitiesByType_All(PlayerAvatarControl.PlayerAvatar.Handle, hideType, ref needHideList);
            for (int i = 0; i < needHideList.Count; ++i)
            {
                if (needHideList[i].gameObject.activeSelf)
                {
                    HideGameObject(needHideList[i].gameObject);
                }
            }
        }


        /// <summary>
        /// Shrinks the entity without the active check HideEntity applies, and records it so
        /// ShowEnity restores it.
        /// </summary>
        public void AddEntityToHide(Creature entity)
        {
            needHideList.Add(entity);
            HideGameObject(entity.gameObject);
        }


        /// <summary>
        /// Only entities still active are scaled back, so one deactivated during the story keeps
        /// its tiny scale.
        /// </summary>
        public void ShowEnity()
        {
            for (int i = 0; i < needHideList.Count; ++i)
            {
                if (needHideList[i].gameObject.activeSelf)
                {
                    ShowGameObject(needHideList[i].gameObject);
                }
            }
        }

        /// <summary>
        /// Hiding works by scale, so objects stay active: a scale of 1 becomes 0.0001, and
        /// ShowGameObject's factor of 10000 brings it back to 1. Calls must pair exactly; hiding
        /// the same object twice and showing it once leaves it at 0.0001.
        /// </summary>
        private void HideGameObject(GameObject go)
        {
            go.transform.localScale *= 0.0001f;
        }

        private void ShowGameObject(GameObject go)
        {
            go.transform.localScale *= 10000;
        }

        /// <summary>
        /// Places the story prefab beside the anchor: under the anchor's parent, with the anchor's
        /// world position and rotation written as local values, or at the origin when there is no
        /// anchor.
        /// </summary>
        private void CreateStoryRoot(GameObject go)
        {
            mStory = GameObject.Instantiate(go);
          
            Transform storyTran = mStory.transform;
            if (mPoint != null)
            {
                if(mPoint.transform.parent != null)
                {
                    storyTran.SetParent(mPoint.transform.parent, false);
                }
                storyTran.localPosition = mPoint.transform.position;
                storyTran.localRotation = mPoint.transform.rotation;
                storyTran.localScale = mPoint.transform.localScale;
            }
            else
            {
                storyTran.localPosition = Vector3.zero;
                storyTran.localRotation = Quaternion.identity;
                storyTran.localScale = Vector3.one;
            }
        }

        /// <summary>
        /// Load callback for the story bundle; a null prefab fails the story before anything is
        /// instantiated.
        /// </summary>
        private void OnGameObjectLoadFinish(object[] args, GameObject prefab)
        {
            if (prefab == null)
            {
                CurrentStoryState = eStoryState.eFail;

                if (mOnStoryEnd != null)
                {
                    mOnStoryEnd(CurrentStoryState);
                }
                return;
            }

            CreateStoryRoot(prefab);

            BehaviorTree behaviorTree = mStory.GetComponent<BehaviorTree>();
            if (behaviorTree != null)
            {
                StoryEnv(true);
                CurrentStoryState = eStoryState.eRunning;
                behaviorTree.OnBehaviorEnd += OnBehaviorEnd;
                behaviorTree.EnableBehavior();
                mCurrentBt = behaviorTree;
            }
            else
            {
                // A prefab without a BehaviorTree is failed, and its instance is destroyed through
                // StoryEnv(false).
                CurrentStoryState = eStoryState.eFail;
                StoryEnv(false);
                if (mOnStoryEnd != null)
                {
                    mOnStoryEnd(CurrentStoryState);
                }
            }
            
        }

        /// <summary>
        /// Runs when the tree finishes. StoryEnv(false) must come before needHideList is cleared,
        /// because ShowEnity reads that list to restore the hidden creatures. Effect handles are
        /// dropped here without being stopped.
        /// </summary>
        protected void OnBehaviorEnd(Behavior behavior)
        {
            StoryEnv(false);
            needHideList.Clear();

            CurrentStoryState = eStoryState.eSuccess;

            if (mOnStoryEnd != null)
            {
                mOnStoryEnd(CurrentStoryState);
            }

            mNeedDelEffectIDs.Clear();
        }

        public bool IsPlayStory()
        {
            return (CurrentStoryState == eStoryState.eRunning);
        }

        public bool IsPlayJump()
        {
            return (CurrentStoryState == eStoryState.eJump);
        }

        /// <summary>
        /// Last started story ID stored per selected role; the role index defaults to 1, a missing
        /// value reads as -1, and the setter flushes at once.
        /// </summary>
        int LocalCacheLastStoryID
        {
            get
            {
                int index = ConfigJson.UserDefault.Instance.GetInt(ConfigJson.UserDefault.SELECT_ROLE_INDEX, 1);
                return ConfigJson.UserDefault.Instance.GetInt(ConfigJson.UserDefault.LAST_STORY_ID + index, -1);
            }
            set
            {
                int index = ConfigJson.UserDefault.Instance.GetInt(ConfigJson.UserDefault.SELECT_ROLE_INDEX, 1);
                ConfigJson.UserDefault.Instance.SetInt(ConfigJson.UserDefault.LAST_STORY_ID + index, value);
                ConfigJson.UserDefault.Instance.Flush();
            }
        }








        /// <summary>
        /// Hides normal UI and slides in the letterbox bars. For a teleport it does nothing unless
        /// the player already has the loading condition; it then sets eJump and lets _isShowBlack
        /// decide whether bars appear, whereas a plain story always shows them. When the bars are
        /// not to be shown or no canvas exists yet, the canvas is loaded and the load callback
        /// decides.
        /// </summary>
        public void StartBlackSide(float duration, bool isJump, bool _isShowBlack)
        {
            isShowBlack = true;
            if (isJump)
            {
                //已经进入传送状态
                if (!PlayerAvatarControl.PlayerAvatar.GetAbnormalCondition(eAbnormalConditionType.eACT_Loading))
                {
                    return;
                }
                CurrentStoryState = eStoryState.eJump;
                isShowBlack = _isShowBlack;
            }
            mDuration = duration;
            ShowNormals(false);
            if (isShowBlack && mBlackSideGo != null)
            {
                mBlackSideGo.gameObject.SetActive(true);
                //黑边下滑动画
                StartBlackSide();
                return;
            }
            if (m_storycanvasLoader == null)
            {
                m_storycanvasLoader = new AssetRefGameObjectLoader();
            }
            m_storycanvasLoader.LoadAsset("ui/windows/layout/story/storycanvas.ab", null, OnLoadBlackSideed, null, false);
        }

        /// <summary>
        /// Builds the bar canvas from the loaded prefab and wires its skip button; a missing Skip
        /// child makes the GetComponent call throw.
        /// </summary>
        protected void OnLoadBlackSideed(object[] args, GameObject go)
        {
            mBlackSideGo = (GameObject)GameObject.Instantiate(go, Vector3.zero, Quaternion.identity);
            mBlackSideGo.name = "Story_GUI";
            mUpSide = mBlackSideGo.transform.Find("StoryCanvas/Story/BlackTop");
            mDownSide = mBlackSideGo.transform.Find("StoryCanvas/Story/BlackBottom");
            mSkipCallBack = mBlackSideGo.transform.Find("StoryCanvas/Story/BlackTop/Skip").GetComponent<Button>();
            mSkipCallBack.onClick.AddListener(OnClickSkipBtn);

            // isShowBlack is read after the asynchronous load, so the latest request decides
            // whether the bars show or stay inactive.
            if (isShowBlack)
            {
                StartBlackSide();
            }
            else
            {
                mBlackSideGo.gameObject.SetActive(false);
            }
        }

        //开始黑边下滑
        protected void StartBlackSide()
        {
            // Bars start offscreen at y = ±420 and slide to ±315 over mDuration, 0.5 s by default.
            mUpSide.localPosition = new Vector3(0, 420, 0);
            mDownSide.localPosition = new Vector3(0, -420, 0);
            mUpSide.DOLocalMoveY(315, mDuration);
            mDownSide.DOLocalMoveY(-315, mDuration);
        }
        //结束黑边上滑
        public void EndBlackSide(float duration, bool showNormalUI)
        {
            // Reverses the slide from ±315 back to ±420; only the top bar's tween completion
            // triggers ShowNormalGUI. A skip passes a duration of 0.
            isShowBlack = false;
            mUpSide.localPosition = new Vector3(0, 315, 0);
            mDownSide.localPosition = new Vector3(0, -315, 0);
            mDownSide.DOLocalMoveY(-420, duration);
            mUpSide.DOLocalMoveY(420, duration).OnComplete(() =>
            {
                if(showNormalUI)
                {
                    ShowNormalGUI();
                }
            });
        }

        /// <summary>
        /// Shared between StartBlackSide and the asynchronous canvas callback.
        /// </summary>
        bool isShowBlack = false;

        /// <summary>
        /// false hides the map's sky texture, zeroes both UI camera culling masks so they draw
        /// nothing, and calls MaskWindow with the model/3D and system tip types, keeping the
        /// returned value. true restores the saved masks and unmasks with that value.
        /// ShowNormalGUI, not this method, turns the sky back on.
        /// </summary>
        public void ShowNormals(bool show)
        {
            {
                if (!show)
                {
                    BackGroundGo = GameObject.Find("ThisMapOnly/LOD2/SkyTexture");
                    if (BackGroundGo != null)
                    {
                        BackGroundGo.SetActive(false);
                    }

                }
                if(show)
                {
                    mUICamera.cullingMask = mUICameraCullingMask;
                    mUICameraBottom.cullingMask = mUICameraBottomCullingMask;

                    VELNOZOManager.Instance.UnMaskWindow(currentMaskWindowValue);
                }
                else
                {                    
                    //culling ui摄像机
                    mUICamera.cullingMask = 0;
                    mUICameraBottom.cullingMask = 0;
                    //显示只有特定ui
                    currentMaskWindowValue = VELNOZOManager.Instance.MaskWindow(VELNOZO.GUIWindowType.ModelAnd3DUI
                        , VELNOZO.GUIWindowType.UISystemMsgTip);
                }
                //actor
                VELNOZOManager.Instance.SetUIActorActive(show);
            }
        }

        /// <summary>
        /// Ends both story and teleport display: it marks eSuccess, hides the bars, restores UI and
        /// sky, then forgets the train and resets the landing point to zero.
        /// </summary>
        public void ShowNormalGUI()
        {
            CurrentStoryState = eStoryState.eSuccess;

            isShowBlack = false;
            if (mBlackSideGo)
            {
                mBlackSideGo.gameObject.SetActive(false);
            }
            ShowNormals(true);
			BackGroundGo = GameObject.Find("ThisMapOnly/LOD2/SkyTexture");
            if (BackGroundGo != null)
            {
                BackGroundGo.SetActive(true);
            }
            SetTrain();
            SetJumpPositon(0, 0, 0);
        }

        public void SetStoryState(eStoryState e)
        {
            CurrentStoryState = e;
        }
        /// <summary>
        /// Only type 1 does anything, sending a fixed packet to the server; other types are
        /// ignored.
        /// </summary>
        private void SpecialWork(int type)
        {
            if (type == 1)
            {
                NetworkManager pNetManager = NetworkManager.Instance;
                NetPacket pNewPacket = pNetManager.CreatePacket(6, 19, 0);

                pNewPacket.WriteUShort((ushort)1011);
                pNewPacket.WriteByte(4);

                pNetManager.SendPacket(pNewPacket);
            }
        }
        //跳过监听
        public void OnClickSkipBtn()
        {
            //按钮调用跳过剧情
            if (mCurrentBt != null)
            {
                // A skip stops tracked effects, disables the tree, closes the bars at once with
                // normal UI restored, and snaps the camera back.
                SpecialWork(storyType);
                ClearEffects();
                mCurrentBt.DisableBehavior();
                EndBlackSide(0, true);
                MapCamera.Instance.ResetCameraPositionNow();
                mCurrentBt = null;
            }
            //碰撞传送调用跳过传送
            else
            {
                //强制结束传送
                FroceEndTrain();
            }
        }




        //设置传送落点
        float toDir;
        float toX;
        float toZ;
        /// <summary>
        /// Landing point used by FroceEndTrain; the direction is truncated to int when teleporting.
        /// </summary>
        public void SetJumpPositon(float _toDir, float _toX, float _toZ)
        {
            toDir = _toDir;
            toX = _toX;
            toZ = _toZ;
        }

        //传送带引用
        Train mTrain = null;
        /// <summary>
        /// Called with no argument to forget the current train.
        /// </summary>
        public void SetTrain(Train _train = null)
        {
            mTrain = _train;
        }
        //强制停止传送
        public void FroceEndTrain()
        {
            // Does nothing without a train, and a train that is not running only logs.
            if (mTrain != null)
            {
                if (mTrain.IsRunning)
                {
                    PlayerAvatarControl.PlayerAvatar.StopMove(false, true);
                    mTrain.GetOff();
                    // The teleport must precede ShowNormalGUI, which zeroes the landing point and
                    // clears mTrain.
                    EntityManager.DOTeleportImmediate(PlayerAvatarControl.PlayerAvatar, (int)toDir, toX, toZ);
                    MapCamera.Instance.ResetCameraPositionNow();

                    StorySystem.Instance.ShowNormalGUI();

                    mTrain = null;
                }
                else
                {
                    Debug.Log("FroceEndTrain error");
                }
            }
        }


        //传送带遮挡
        public int JumpUIMaskValue;
        protected GameObject mJumpBlockUIGo;
        /// <summary>
        /// Latest requested visibility, applied by OnLoadBlockUIed if the canvas is still loading.
        /// </summary>
        public bool mIsShowJumpBlockUI;
        TouchEvent touch;
        /// <summary>
        /// Shows or hides the full-screen block during a teleport and hides the sky while the block
        /// is shown. While the canvas doesn't exist, a call loads it asynchronously; once it
        /// exists, calls toggle it and re-attach the touch handler.
        /// </summary>
        public void StartBlockUI(bool bShow)
        {
            BackGroundGo = GameObject.Find("ThisMapOnly/LOD2/SkyTexture");
            if (BackGroundGo != null)
            {
                BackGroundGo.SetActive(!bShow);
            }
            mIsShowJumpBlockUI = bShow;
            if (mJumpBlockUIGo == null)
            {
                //创建blockUI
                if (m_jumpcanvasLoader == null)
                {
                    m_jumpcanvasLoader = new AssetRefGameObjectLoader();
                }
                m_jumpcanvasLoader.LoadAsset("ui/windows/layout/story/jumpcanvas.ab", null, OnLoadBlockUIed, null, false);
            }
            else
            {
                mJumpBlockUIGo.gameObject.SetActive(mIsShowJumpBlockUI);
                TouchClick(touch);
            }
        }

        protected void OnLoadBlockUIed(object[] args, GameObject go)
        {
            mJumpBlockUIGo = (GameObject)GameObject.Instantiate(go, Vector3.zero, Quaternion.identity);
            mJumpBlockUIGo.name = "Jump_BlockGUI";
            touch = mJumpBlockUIGo.transform.Find("JumpCanvas").GetComponent<TouchEvent>();
            TouchClick(touch);
            mJumpBlockUIGo.gameObject.SetActive(mIsShowJumpBlockUI);
        }

        /// <summary>
        /// Assigns rather than adds the handler, so repeated calls leave one listener; any touch on
        /// the block shows a wait notice to the player.
        /// </summary>
        private void TouchClick(TouchEvent touch)
        {
            if (touch == null)
            {
                return;
            }
            touch.OnClickListen = delegate (GameObject click)
            {
                GameInterface.SendPlayerNotify("正在播放剧情动画，请稍等片刻再进行操作");
            };
        }
    }
}
