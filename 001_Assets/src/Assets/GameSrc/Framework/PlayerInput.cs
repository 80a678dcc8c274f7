/*
 * Turns EasyTouch gestures and ETCJoystick events into calls on a Lua handler table, and falls
 * back to GameState.PlayerAvatarControl when Lua does not claim the event. SetTable builds a
 * LuaFunctionTable with one slot per InputEvent value. Each gesture handler first checks for a map
 * camera, then turns the screen position into a world point or a raycast hit and calls the
 * matching Lua slot. For joystick, double-tap and touch events the integer Lua result decides
 * whether the default avatar handling runs; swipe, pinch and single-tap results are only handed to
 * Lua. Static methods expose the avatar defaults and other game notifications to Lua through the
 * single Instance set in Awake.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using HedgehogTeam.EasyTouch;
using Lua;
using NetWorkUnit;
using UnityCommon;
using Common;

namespace Framework
{
    /// <summary>
    /// Awake publishes this component as Instance, OnEnable and OnDisable attach and detach the
    /// EasyTouch handlers, and SetTable must supply the Lua table before any Lua slot can be
    /// reached. Until then every handler behaves as if Lua returned 0.
    /// </summary>
    public class PlayerInput : MonoBehaviour, IGameStateListener
    {
        /// <summary>
        /// One entity-type set per filter index, created by CreateTouchFilters and filled by
        /// AddTouchFilter. The touch-up and touch-down defaults look up an index here, and the
        /// gesture handlers always pass index 0.
        /// </summary>
        [HideInInspector] public static HashSet<ConfigData.eEntityType>[] TouchFilters;
        /// <summary>
        /// Set in Awake and cleared in OnDestroy; the static Lua-facing notifiers and SetTOUCHMASK
        /// read through it, so they need a live component.
        /// </summary>
        [HideInInspector] public static PlayerInput Instance = null;

               
        /// <summary>
        /// Minimum gap in seconds between accepted touch-down events; SetParams overwrites it.
        /// </summary>
        public float touchDownInterval = 0.05f;
        private ETCJoystick _joyStick = null;
        /// <summary>
        /// Set by the first pinch callback; while it is true, swipe callbacks leave isSwipe
        /// unchanged.
        /// </summary>
        private bool isPinch;
        private bool isSwipe;
       
        Vector3 LastHitGround;
        /// <summary>
        /// These flags make _Subscribe and _Unsubscribe idempotent per gesture group. OnEnable
        /// followed by an explicit Subscribe, or OnDisable followed by OnDestroy, therefore never
        /// adds or removes a handler twice.
        /// </summary>
        bool supportPinch = false;
        bool supportTouch = false;
        bool supportTap = false;
        bool supportSwipe = false;

        bool joystickBinded = false;
      
        /// <summary>
        /// Time.time of the last touch-down that passed the interval check; it starts at 0.
        /// </summary>
        float lastTouchDown;

        /// <summary>
        /// Scratch objects for IsScreenPositionOverUI; the result list is reused across calls.
        /// </summary>
        PointerEventData uiPointerEventData;
        EventSystem uiEventSystem;
        List<RaycastResult> uiRaycastResultCache = new List<RaycastResult>();
      
        /// <summary>
        /// Null until SetTable runs and again after QuitApplication; every dispatch checks it
        /// before calling into Lua.
        /// </summary>
        LuaFunctionTable _LuaFunctionTable;        

        /// <summary>
        /// Stores the touch-down throttle on this component but writes the angle and the
        /// joystick-switch interval straight into the shared GameState.PlayerAvatarControl, so
        /// those two values take effect on that controller.
        /// </summary>
        public void SetParams(float touchDownTime, int angle, float TouchSwitchToJoyStickInterval)
        {
            touchDownInterval = touchDownTime;
            GameState.PlayerAvatarControl.WalkAngleDiff = angle;
            GameState.PlayerAvatarControl.TouchSwitchToJoyStickInterval = TouchSwitchToJoyStickInterval;
        }

        /// <summary>
        /// Layer mask for the gameplay raycasts, with one bit each for the touch-ground, nav and
        /// actor layers, so colliders on other layers are ignored. SetTOUCHMASK replaces the whole
        /// mask.
        /// </summary>
        internal int TOUCHMASK = 1 << SceneDefault.LAYER_TOUCH_GROUND | 1 << SceneDefault.LAYER_NAV | 1 << SceneDefault.LAYER_ACTOR;

        /// <summary>
        /// Binds the Lua table called name in the main Lua state and registers 22 slots, one per
        /// InputEvent value below Max. Slot i is looked up by the enum member's own name; for
        /// example, slot 7 is looked up as "onSingleTapDelegate".
        /// </summary>
        public void SetTable(string name)
        {
            var cnt = (int)InputEvent.Max;

            this._LuaFunctionTable = new LuaFunctionTable(LuaClient.GetMainState().GetTable(name, true),cnt);

            for (int i = 0; i < cnt; ++i)
            {
                this._LuaFunctionTable.SetMethod(i,(((InputEvent)i).ToString()));
            }
        }



        /// <summary>
        /// Each member is both a slot index and a Lua function name: the numeric value picks the
        /// LuaFunctionTable slot, and ToString() gives the name Lua must define, so renaming a
        /// member changes which Lua function is bound. Max is the slot count, not an event.
        /// </summary>
        enum InputEvent
        {
            onJoystickMoveStartDelegate = 0,
            onJoystickMoveDelegate = 1,
            onJoystickMoveEndDelegate = 2,
            onSwipeStartDelegate = 3,
            onSwipeDelegate = 4,
            onSwipeEndDelegate = 5,
            onBtnClickDelegate = 6,
            onSingleTapDelegate = 7,
            onDoubleTapDelegate = 8,
            onSelectActorDelegate = 9,
            onTouchStartDelegate = 10,
            onTouchDownDelegate = 11,
            onTouchUpDelegate = 12,
            onPinchDelegate = 13,
            onPinchInDelegate = 14,
            onPinchOutDelegate = 15,
            onPinchEndDelegate = 16,

            onSelectTarget = 17,
            onOtherPlayerAttack = 18,
            onEntityDead = 19,
            onClickAreaMap = 20,
            onAreaEvent = 21,  
            Max = 22	
        }

        public delegate bool OnSelectActorDelegate(string name);
        public delegate bool OnJoystickMoveStartDelegate();
        public delegate bool OnJoystickMoveEndDelegate();
        public delegate bool OnAIStopByInput();
        public delegate bool OnTapDelegate(Vector3 vec3);
        public delegate bool OnJoystickMoveDelegate(Vector2 vec2, float angle);
        public delegate bool OnSwipeDelegate(Vector3 worldpos,int swipeDirection, int index, Vector2 vec2, float len);
        public delegate bool OnTouchDelagate(Vector3 vec3, GameObject go, string strhandle, long handle, int type, uint id);
        public delegate bool OnPinchDelagate(Vector3 vec3, float delta);

        //--------------unity-callback---------------
        void Awake()
        {
            // Creates a separate EasyTouch host that survives scene loads, so gesture detection
            // keeps running across levels whatever happens to this object.
            GameObject easyTouch = new GameObject();
            easyTouch.name = "EasyTouch";
            easyTouch.AddComponent<EasyTouch>();
            DontDestroyOnLoad(easyTouch);
            Instance = this;
            // Creates filter set 0, which the touch-up and touch-down paths use.
            CreateTouchFilters(1);
        }

        void OnEnable()
        {
            _Subscribe();
        }

        void OnDisable()
        {
            _Unsubscribe();
        }

        void OnDestroy()
        {
            Instance = null;
            // OnDisable has usually already run _Unsubscribe; the support flags turn this second
            // call into a no-op.
            _Unsubscribe();
        }

        /// <summary>
        /// Returns true when any UI raycaster hits the screen position, and false when there is no
        /// current EventSystem. RaycastAll clears and refills the shared cache list on each call.
        /// </summary>
        private bool IsScreenPositionOverUI(Vector2 position)
        {
            uiEventSystem = EventSystem.current;
            if (uiEventSystem != null)
            {
                uiPointerEventData = new PointerEventData(uiEventSystem);
                uiPointerEventData.position = position;
                uiEventSystem.RaycastAll(uiPointerEventData, uiRaycastResultCache);
                if (uiRaycastResultCache.Count > 0)
                    return true;


                return false;
            }

            return false;
        }

        /// <summary>
        /// Binds only once: while a joystick is held, later calls return unchanged until
        /// UnBindJoyStick runs. A null transform is ignored, and a non-null one is expected to
        /// carry an ETCJoystick.
        /// </summary>
        public void BindJoyStick(UnityEngine.Transform transform)
        {
            if (_joyStick != null)
            {
                return;
            }

            if (transform != null)
            {
                _joyStick = transform.GetComponent<ETCJoystick>();
                // UnBindJoyStick removes these same three method groups, so the listener set must
                // stay identical in both places.
                _joyStick.onMoveStart.AddListener(OnJoystickMoveStart);
                _joyStick.onMove.AddListener(OnJoystickMove);
                _joyStick.onMoveEnd.AddListener(OnJoystickMoveEnd);                
            }
        }

        public void Subscribe()
        {
            _Subscribe();
        }

        public void UnSubcribe()
        {
            _Unsubscribe();
        }

        /// <summary>
        /// GameObject.Find only returns active objects, so an unknown or inactive name leaves the
        /// binding unchanged.
        /// </summary>
        public void FindAndBindJoyStick(string name)
        {
           var obj = GameObject.Find(name);

           if (obj == null)
           {
               return;
           }

           BindJoyStick(obj.transform);
        }

        /// <summary>
        /// Removes the listeners that BindJoyStick added and clears the field so that another
        /// joystick can be bound.
        /// </summary>
        public void UnBindJoyStick()
        {
            if (_joyStick == null)
            {
                return;
            }

            _joyStick.onMoveStart.RemoveListener(OnJoystickMoveStart);
            _joyStick.onMove.RemoveListener(OnJoystickMove);
            _joyStick.onMoveEnd.RemoveListener(OnJoystickMoveEnd);           
            _joyStick = null;
        }

        /// <summary>
        /// Attaches the EasyTouch handlers for pinch, touch, swipe and double tap, each group only
        /// while its flag is false.
        /// </summary>
        void _Subscribe()
        {
            if (supportPinch == false)
            {
                EasyTouch.On_Pinch += EasyTouch_On_Pinch;
                EasyTouch.On_PinchOut += EasyTouch_On_PinchOut;
                EasyTouch.On_PinchIn += EasyTouch_On_PinchIn;
                EasyTouch.On_PinchEnd += EasyTouch_On_PinchEnd;

                supportPinch = true;
            }

            if (supportTouch == false)
            {
                EasyTouch.On_TouchStart += EasyTouch_On_TouchStart;
                EasyTouch.On_TouchDown += EasyTouch_On_TouchDown;
                EasyTouch.On_TouchUp += EasyTouch_On_TouchUp;
                supportTouch = true;
            }

            if (supportSwipe == false)
            {
                EasyTouch.On_SwipeStart += EasyTouch_On_SwipeStart;
                EasyTouch.On_Swipe += EasyTouch_On_Swipe;
                EasyTouch.On_SwipeEnd += EasyTouch_On_SwipeEnd;
                supportSwipe = true;
            }

            if (supportTap == false)
            {
                EasyTouch.On_DoubleTap += EasyTouch_On_DoubleTap;
                supportTap = true;
            }
        }

        /// <summary>
        /// Detaches each group only if its flag says it is attached, clearing the flag first.
        /// </summary>
        void _Unsubscribe()
        {
            if (supportSwipe == true)
            {
                supportSwipe = false;

                EasyTouch.On_SwipeStart -= EasyTouch_On_SwipeStart;
                EasyTouch.On_Swipe -= EasyTouch_On_Swipe;
                EasyTouch.On_SwipeEnd -= EasyTouch_On_SwipeEnd;
            }

            if (supportTap == true)
            {
                supportTap = false;
                EasyTouch.On_DoubleTap -= EasyTouch_On_DoubleTap;
            }

            if (supportTouch == true)
            {
                supportTouch = false;
                EasyTouch.On_TouchStart -= EasyTouch_On_TouchStart;
                EasyTouch.On_TouchDown -= EasyTouch_On_TouchDown;
                EasyTouch.On_TouchUp -= EasyTouch_On_TouchUp;
            }

            if (supportPinch == true)
            {
                supportPinch = false;
                EasyTouch.On_Pinch -= EasyTouch_On_Pinch;
                EasyTouch.On_PinchOut -= EasyTouch_On_PinchOut;
                EasyTouch.On_PinchIn -= EasyTouch_On_PinchIn;
                EasyTouch.On_PinchEnd -= EasyTouch_On_PinchEnd;
            }
        }

        /// <summary>
        /// Lua gets the first chance. ret stays 0 when there is no table or no function, so the
        /// avatar default runs; any non-zero Lua return suppresses that default. The same rule
        /// holds for the other two joystick handlers.
        /// </summary>
        void OnJoystickMoveStart()
        {
          
            int ret = 0;
            int index = (int)InputEvent.onJoystickMoveStartDelegate;

            if (_LuaFunctionTable != null && _LuaFunctionTable.Callable(index))
            {
                ret = _LuaFunctionTable.CallIntRet(index);
            }

            if (ret==0)
            {
                PlayerAvatarControl_OnJoystickMoveStart();//最后调用原始的部分item
            }
        }

        void OnJoystickMoveEnd()
        {          
            int ret = 0;
          
            int index = (int)InputEvent.onJoystickMoveEndDelegate;

            if (_LuaFunctionTable != null && _LuaFunctionTable.Callable(index))
            {
                ret = _LuaFunctionTable.CallIntRet(index);
            }

            if (ret==0)
            {
                PlayerAvatarControl_OnJoystickMoveEnd();//最后调用原始的部分item
            }
        }

        /// <summary>
        /// Passes the raw joystick vector to Lua and, when the result is 0, to the avatar
        /// controller.
        /// </summary>
        void OnJoystickMove(Vector2 move)
        {

            int ret = 0;
            int index = (int)InputEvent.onJoystickMoveDelegate;

            if (_LuaFunctionTable != null && _LuaFunctionTable.Callable(index))
            {
                ret=_LuaFunctionTable.CallIntRet(index, move);
            }

            if (ret==0)
            {
                PlayerAvatarControl_OnJoystickMove(move);//最后调用原始的部分item
            }
        }

        /// <summary>
        /// Swipe callbacks do nothing without a map camera. Lua receives the world point, the swipe
        /// direction cast to int, the swipe vector and the length; unlike start and end, no finger
        /// index is sent. The Lua return value is not used.
        /// </summary>
        private void EasyTouch_On_Swipe(Gesture gesture)
        {
            if (!GameFrame.hasMapCamera)
            {
                return;
            }

            Vector2 pt = gesture.position;
            // The Vector2 converts with z 0, so this is the point at zero distance from the camera
            // rather than a ground hit; the double-tap and touch handlers use ScreenPointToRay
            // instead.
            Vector3 worldPos = GameFrame.mainMapCamera.ScreenToWorldPoint(pt);

            int ret = 0;
            int index = (int)InputEvent.onSwipeDelegate;

            if (_LuaFunctionTable != null && _LuaFunctionTable.Callable(index))
            {
                ret = _LuaFunctionTable.CallIntRet(index,worldPos,(int)gesture.swipe,gesture.swipeVector,gesture.swipeLength);
            }

            // A swipe is recorded only while no pinch has been seen.
            if (!isPinch)
            {
                isSwipe = true;
            }
        }

        void EasyTouch_On_SwipeStart(Gesture gesture)
        {
            if (!GameFrame.hasMapCamera)
            {
                return;
            }

            Vector2 pt = gesture.position;
            Vector3 worldPos = GameFrame.mainMapCamera.ScreenToWorldPoint(pt);

            int ret = 0;
            int index = (int)InputEvent.onSwipeStartDelegate;

            if (_LuaFunctionTable != null && _LuaFunctionTable.Callable(index))
            {
                // Start and end pass the finger index as the second Lua argument.
                ret = _LuaFunctionTable.CallIntRet(index, worldPos,gesture.fingerIndex, (int)gesture.swipe, gesture.swipeVector, gesture.swipeLength);
            }

            if (!isPinch)
            {
                isSwipe = true;
            }
        }

        void EasyTouch_On_SwipeEnd(Gesture gesture)
        {
            if (!GameFrame.hasMapCamera)
            {
                return;
            }

            Vector2 pt = gesture.position;
            Vector3 worldPos = GameFrame.mainMapCamera.ScreenToWorldPoint(pt);

            int ret = 0;
            int index = (int)InputEvent.onSwipeEndDelegate;

            if (_LuaFunctionTable != null && _LuaFunctionTable.Callable(index))
            {
                ret = _LuaFunctionTable.CallIntRet(index, worldPos,gesture.fingerIndex, (int)gesture.swipe, gesture.swipeVector, gesture.swipeLength);
            }           
        }

        /// <summary>
        /// Converts a 2D direction to degrees measured from +y toward +x: (0,1) gives 0, (1,0)
        /// gives 90, (0,-1) gives 180 and (-1,0) gives -90. Passing x first to Atan2 makes +y the
        /// zero direction, and 57.29578 is 180/π. A zero vector normalizes to zero and yields 0.
        /// </summary>
        public static float Axis2Angle(Vector2 vec)
        {
            vec = vec.normalized;
            float rot = Mathf.Atan2(vec.x, vec.y);
            return rot * 57.29578f;
        }


        /// <summary>
        /// Sets isPinch before dispatch. Pinch, pinch-in, pinch-out and pinch-end each send the
        /// world point and the pinch delta to Lua and ignore its return.
        /// </summary>
        void EasyTouch_On_Pinch(Gesture gesture)
        {
            if (!GameFrame.hasMapCamera)
            {
                return;
            }

            isPinch = true;
            Vector2 pt = gesture.position;
            Vector3 worldPos = GameFrame.mainMapCamera.ScreenToWorldPoint(pt);

            int ret = 0;
            int index = (int)InputEvent.onPinchDelegate;

            if (_LuaFunctionTable != null && _LuaFunctionTable.Callable(index))
            {
                ret = _LuaFunctionTable.CallIntRet(index, worldPos, gesture.deltaPinch);
            }          
        }

        void EasyTouch_On_PinchIn(Gesture gesture)
        {
            if (!GameFrame.hasMapCamera)
            {
                return;
            }

            Vector2 pt = gesture.position;
            Vector3 worldPos = GameFrame.mainMapCamera.ScreenToWorldPoint(pt);

            int ret = 0;
            int index = (int)InputEvent.onPinchInDelegate;

            if (_LuaFunctionTable != null && _LuaFunctionTable.Callable(index))
            {
                ret = _LuaFunctionTable.CallIntRet(index, worldPos, gesture.deltaPinch);
            }            
        }

        void EasyTouch_On_PinchOut(Gesture gesture)
        {
            if (!GameFrame.hasMapCamera)
            {
                return;
            }

            Vector2 pt = gesture.position;
            Vector3 worldPos = GameFrame.mainMapCamera.ScreenToWorldPoint(pt);

            int ret = 0;
            int index = (int)InputEvent.onPinchOutDelegate;

            if (_LuaFunctionTable != null && _LuaFunctionTable.Callable(index))
            {
                ret = _LuaFunctionTable.CallIntRet(index, worldPos, gesture.deltaPinch);
            }          
        }

        void EasyTouch_On_PinchEnd(Gesture gesture)
        {
            if (!GameFrame.hasMapCamera)
            {
                return;
            }

            Vector2 pt = gesture.position;
            Vector3 worldPos = GameFrame.mainMapCamera.ScreenToWorldPoint(pt);

            int ret = 0;
            int index = (int)InputEvent.onPinchEndDelegate;

            if (_LuaFunctionTable != null && _LuaFunctionTable.Callable(index))
            {
                ret = _LuaFunctionTable.CallIntRet(index, worldPos, gesture.deltaPinch);
            }           
        }


        void EasyTouch_On_SimpleTap(Gesture gesture)
        {
            SimpleTap(gesture);
        }

      
        /// <summary>
        /// Sends the single-tap world point to Lua; no avatar default follows, whatever Lua
        /// returns.
        /// </summary>
        void SimpleTap(Gesture gesture)
        {
            if (!GameFrame.hasMapCamera)
            {
                return;
            }

            Vector2 pt = gesture.position;
            Vector3 worldPos = GameFrame.mainMapCamera.ScreenToWorldPoint(pt);

            int ret = 0;
            int index = (int)InputEvent.onSingleTapDelegate;

            if (_LuaFunctionTable != null && _LuaFunctionTable.Callable(index))
            {
                ret= _LuaFunctionTable.CallIntRet(index,worldPos);
            }
        }

        /// <summary>
        /// Only a raycast hit on TOUCHMASK layers within 1000 units counts, and a miss drops the
        /// double tap. Lua gets the hit point; a 0 result passes this component's GameObject and
        /// the point to the avatar controller.
        /// </summary>
        void EasyTouch_On_DoubleTap(Gesture gesture)
        {
            if (!GameFrame.hasMapCamera)
            {
                return;
            }

            Vector2 pt = gesture.position;
            Ray ray = GameFrame.mainMapCamera.ScreenPointToRay(pt);
            RaycastHit hit;

            //do we have an actor under the finger?
            if (Physics.Raycast(ray, out hit, 1000, TOUCHMASK))
            {
                Vector3 pos = hit.point;
                //touched a ground
                int ret = 0;
                int index = (int)InputEvent.onDoubleTapDelegate;

                if (_LuaFunctionTable!=null &&_LuaFunctionTable.Callable(index))
                {
                    ret = _LuaFunctionTable.CallIntRet<Vector3>(index, pos);
                }

                if (ret == 0)
                {
                    PlayerAvatarControl_OnDoubleTap(this.gameObject, pos);//最后调用原始的部分item
                }
            }
        }

        /// <summary>
        /// Lua gets the world point, and a 0 result, including the case with no Lua handler, starts
        /// the avatar's touch handling.
        /// </summary>
        void EasyTouch_On_TouchStart(Gesture gesture)
        {
            if (!GameFrame.hasMapCamera)
            {
                return ;
            }

            Vector2 pt = gesture.position;
            Vector3 worldPos = GameFrame.mainMapCamera.ScreenToWorldPoint(pt);

            int ret = 0;
            int index = (int)InputEvent.onTouchStartDelegate;

            if (_LuaFunctionTable != null && _LuaFunctionTable.Callable(index))
            {
                ret = _LuaFunctionTable.CallIntRet<Vector3>(index,worldPos);
            }

            if (ret == 0)
            {
                //摇杆出发为摇杆输入
                //自动登录时是without device的
                PlayerAvatarControl_OnTouchStart();//最后调用原始的部分item
            } 
        }

        /// <summary>
        /// Touch-down is throttled, skipped during joystick movement, then split into a hit path
        /// and a miss path. In both paths the Lua result is three-way: a negative value drops the
        /// event, 0 runs the avatar default with its walk command, and a positive value runs it
        /// without the walk command. For example, Lua returning 1 leads to OnTouchDown(pos, hitgo,
        /// 0, false).
        /// </summary>
        void EasyTouch_On_TouchDown(Gesture gesture)
        {
            if (!GameFrame.hasMapCamera)
            {
                return ;
            }

            // With the default 0.05, a touch-down 0.03 s after the last accepted one returns here.
            // The time is recorded before the joystick check, so a touch-down dropped for joystick
            // movement still restarts the interval.
            if (Time.time - lastTouchDown < touchDownInterval)
            {
                return;
            }

            lastTouchDown = Time.time;

            //摇杆移动时不处理在触摸到的地方
            if (GameState.PlayerAvatarControl.IsJoyMove)
            {
                return;
            }

            Vector2 pt = gesture.position;
            Ray ray = GameFrame.mainMapCamera.ScreenPointToRay(pt);

            RaycastHit hit;

            //touched an actor
            if (Physics.Raycast(ray, out hit, 1000, TOUCHMASK))
            {
                Vector3 pos = hit.point;
                GameObject hitgo = hit.collider.gameObject;
                //touched a actor
                int ret = 0;
                int index = (int)InputEvent.onTouchDownDelegate;

                if (_LuaFunctionTable != null && _LuaFunctionTable.Callable(index))
                {
                    
                    // Creature hits send Lua seven values: point, object, string handle, numeric
                    // handle, type, id, and whether the player avatar counts the creature as an
                    // enemy. Other hits send only the point and the object.
                    var targetCreature = hitgo.GetComponent<GameLogic.Creature>();
                    if (targetCreature != null)
                    {
                        var strHandle = targetCreature.StringHandle;
                        var en = targetCreature.mEntityAttr;
                        var handle = en.handle;
                        var type = en.type;
                        var id = en.id;
                        ret = _LuaFunctionTable.CallIntRet(index,pos, hitgo, strHandle, handle, type, id,GameState.PlayerAvatarControl.PlayerAvatar.IsEnemy(targetCreature));
						
					}   else {
                        ret = _LuaFunctionTable.CallIntRet(index, pos, hitgo);
                    }
                }

                if (ret >= 0)
                {
                    // Index 0 selects TouchFilters[0] for the avatar controller.
                    PlayerAvatarControl_OnTouchDown(pos, hitgo, 0, ret == 0);//最后调用原始的部分item
                }
                
            }
            else
            {
                //planes
                Vector3 endPos = GameState.PlayerAvatarControl.GetTouchPosition(ray);
                //touche not touched an actor
                int ret = 0;
                int index = (int)InputEvent.onTouchDownDelegate;
                if (_LuaFunctionTable != null && _LuaFunctionTable.Callable(index))
                {
                    ret = _LuaFunctionTable.CallIntRet(index,endPos);
                }

                if (ret >= 0)
                {
                    // Misses pass a null object to the controller.
                    PlayerAvatarControl_OnTouchDown(endPos, null, 0, ret == 0);//最后调用原始的部分item
                }              
            }
        }

        /// <summary>
        /// Works like touch-down but without throttling, and it also returns early when the
        /// controller reports no player; both paths below read PlayerAvatar.
        /// </summary>
        void EasyTouch_On_TouchUp(Gesture gesture)
        {
            if (!GameFrame.hasMapCamera)
            {
                return ;
            }

            if (!GameState.PlayerAvatarControl.HasPlayer)
            {
                //移除时未停止，摇杆一直在处理中
                //离开地图时未关闭摇杆按键响应
                return;
            }

            //摇杆移动时不处理在触摸到的地方
            if (GameState.PlayerAvatarControl.IsJoyMove)
            {
                return;
            }

            Vector2 pt = gesture.position;
            Ray ray = GameFrame.mainMapCamera.ScreenPointToRay(pt);
            RaycastHit hit;

            //touched an actor
            if (Physics.Raycast(ray, out hit, 1000, TOUCHMASK))
            {
                Vector3 pos = hit.point;
                GameObject hitgo = hit.collider.gameObject;
                int ret = 0;
                int index = (int)InputEvent.onTouchUpDelegate;

                if (_LuaFunctionTable != null && _LuaFunctionTable.Callable(index))
                {
                    var targetCreature = hitgo.GetComponent<GameLogic.Creature>();
                    if (targetCreature != null)
                    {
                        var strHandle = targetCreature.StringHandle;
                        var en = targetCreature.mEntityAttr;
                        var handle = en.handle;
                        var type = en.type;
                        var id = en.id;
                        ret = _LuaFunctionTable.CallIntRet(index, pos, hitgo, strHandle, handle, type, id, GameState.PlayerAvatarControl.PlayerAvatar.IsEnemy(targetCreature));

                    }
                    else
                    {
                        ret = _LuaFunctionTable.CallIntRet(index, pos, hitgo);
                    }
                }

                if (ret >= 0)
                {
                    PlayerAvatarControl_OnTouchUp(pos, hitgo, 0, ret == 0);//最后调用原始的部分item
                }                
            }
            else
            {
                // On a miss the ray becomes a direction, and GridPathOnDirection from the avatar's
                // position with a 65535 limit must succeed; its output point goes to Lua and to
                // the controller. When it fails, the touch-up is dropped without reaching Lua.
                Vector3 endPos = GameState.PlayerAvatarControl.GetTouchDirection(ray);
                Vector3 path;
                if (Helpers.MapHelper.GridPathOnDirection(GameState.PlayerAvatarControl.PlayerAvatar.transform.position, endPos, 65535f, out path))
                {
                    //touche not touched an actor
                    int ret = 0;
                    int index = (int)InputEvent.onTouchUpDelegate;

                    if (_LuaFunctionTable != null && _LuaFunctionTable.Callable(index))
                    {                        
                        ret = _LuaFunctionTable.CallIntRet(index, path);
                    }

                    if (ret >= 0)
                    {
                        PlayerAvatarControl_OnTouchUp(path, null, 0, ret == 0);//最后调用原始的部分item
                    }                   
                }             
            }
        }

        /// <summary>
        /// Replaces the raycast mask of the live Instance, so Awake must already have set Instance.
        /// </summary>
        public static void SetTOUCHMASK(int i)
        {
            Instance.TOUCHMASK = i;
        }

        /// <summary>
        /// Replaces every filter set with count empty ones, discarding earlier AddTouchFilter
        /// entries. count must be at least 1 to cover the index 0 used by the touch paths.
        /// </summary>
        public static void CreateTouchFilters(int count)
        {
            TouchFilters = new HashSet<ConfigData.eEntityType>[count];
            for (int i = 0; i < TouchFilters.Length;i++ )
            {
                TouchFilters[i]=new HashSet<ConfigData.eEntityType>();
            }
        }

        /// <summary>
        /// Adds an entity type, given as its int value, to the set at index; a duplicate leaves the
        /// set unchanged. index must be below the count passed to CreateTouchFilters.
        /// </summary>
        public static void AddTouchFilter(int index, int flag)
        {
            TouchFilters[index].Add((ConfigData.eEntityType)flag);
        }



        //start - call by lua
        public static void PlayerAvatarControl_OnTouchStart()
        {
            GameState.PlayerAvatarControl.OnTouchStart();
        }

        /// <summary>
        /// A negative index passes no filter to the controller; any other index selects that
        /// TouchFilters set.
        /// </summary>
        public static void PlayerAvatarControl_OnTouchUp(Vector3 worldpos, GameObject go,int index, bool callWalkCommand)
        {
            if (index < 0)
            {
                GameState.PlayerAvatarControl.OnTouchUp(worldpos, go, null, callWalkCommand);
            }
            else
            {
                GameState.PlayerAvatarControl.OnTouchUp(worldpos, go, TouchFilters[index], callWalkCommand);
            }          
        }

        public static void PlayerAvatarControl_OnTouchDown(Vector3 worldpos, GameObject go, int index, bool callWalkCommand)
        {
            if (index < 0)
            {
                GameState.PlayerAvatarControl.OnTouchDown(worldpos, go, null, callWalkCommand);
            }
            else
            {
                GameState.PlayerAvatarControl.OnTouchDown(worldpos, go, TouchFilters[index], callWalkCommand);
            } 
        }

        public static void PlayerAvatarControl_OnDoubleTap(GameObject go, Vector3 position)
        {
            GameState.PlayerAvatarControl.OnDoubleTap(go, position);
        }

        public static void PlayerAvatarControl_OnJoystickMoveStart()
        {
            GameState.PlayerAvatarControl.OnJoystickMoveStart();
        }

        public static void PlayerAvatarControl_OnJoystickMove(Vector2 move)
        {
            GameState.PlayerAvatarControl.OnJoystickMove(move);
        }

        public static void PlayerAvatarControl_OnJoystickMoveEnd()
        {
            GameState.PlayerAvatarControl.OnJoystickMoveEnd();
        }

        /// <summary>
        /// A handle of 0 calls Lua with no argument, and any other handle is sent as its decimal
        /// string, so 4096 becomes "4096". Like the other static notifiers, it reads Instance and
        /// needs a live component.
        /// </summary>
        public static void OnSelectTarget(long handle)
        {
            LuaFunctionTable luaFun = Instance._LuaFunctionTable;
            var index = ((int)InputEvent.onSelectTarget);
            if (luaFun != null&&luaFun.Callable(index))
			{
                if (handle==0)
                {
                    luaFun.Call(index);
                }
                else
                {
                    luaFun.Call(index, handle.ToString());
                }
                
            }                       
        }

        /// <summary>
        /// Follows the same handle rule as OnSelectTarget, but for the attack slot.
        /// </summary>
        public static void OnOtherPlayerAttack(long handle)
        {
            LuaFunctionTable luaFun = Instance._LuaFunctionTable;
            var index = ((int)InputEvent.onOtherPlayerAttack);
            if (luaFun != null && luaFun.Callable(index))
            {
                if (handle ==0)
                {
                    luaFun.Call(index);
                }
                else
                {
                    luaFun.Call(index, handle.ToString());
                }
            }           
        }

        /// <summary>
        /// Unlike the target and attack notifiers, this one sends the handle to Lua as a number and
        /// passes 0 as is.
        /// </summary>
        public static void OnEntityDead(long handle)
        {
            LuaFunctionTable luaFun = Instance._LuaFunctionTable;
            var index = ((int)InputEvent.onEntityDead);
            if (luaFun != null && luaFun.Callable(index))
            {
                luaFun.Call(index, handle);
            }
        }

        /// <summary>
        /// Sends the clicked area-map position to Lua; there is no C# default.
        /// </summary>
        public static void OnClickAreaMap(Vector3 pos)
        {
            LuaFunctionTable luaFun = Instance._LuaFunctionTable;
            var index = ((int)InputEvent.onClickAreaMap);
            if (luaFun != null && luaFun.Callable(index))
            {
                luaFun.Call(index, pos);
            }                      
        }

        /// <summary>
        /// Forwards type, event id and index to Lua in that order.
        /// </summary>
        public static void OnAreaEvent(int type, int eventID,int index)
        {
            LuaFunctionTable luaFun = Instance._LuaFunctionTable;
            var idx= ((int)InputEvent.onAreaEvent);

            if (luaFun != null && luaFun.Callable(idx))
            {              
                luaFun.Call(idx,type, eventID, index);
            }             
        }
     
        #region IGameStateListener
        [LuaInterface.NoToLua]
        public void StartupApplication()
        {
        }

        [LuaInterface.NoToLua]
        public void EnterGameState()
        {
        }
        [LuaInterface.NoToLua]
        public void LeaveGameState()
        {

        }
        /// <summary>
        /// Disposes the Lua table and clears it, so later input on handlers that have a default
        /// falls back to the avatar controller as if Lua returned 0.
        /// </summary>
        [LuaInterface.NoToLua]
        public void QuitApplication()
        {
            if (_LuaFunctionTable!=null)
            {
                _LuaFunctionTable.Dispose();
                _LuaFunctionTable = null;
            }
        }
        #endregion

        /// <summary>
        /// Losing focus during joystick movement ends that movement; regaining focus does nothing
        /// here.
        /// </summary>
        void OnApplicationFocus(bool focusStatus)
        {
            if (focusStatus != true)
            {
                if (GameState.PlayerAvatarControl.IsJoyMove)
                {
                    GameState.PlayerAvatarControl.OnJoystickMoveEnd();
                }
                //停止摇杆手动控制
            }
        }

        //end - call by lua
    }
}
