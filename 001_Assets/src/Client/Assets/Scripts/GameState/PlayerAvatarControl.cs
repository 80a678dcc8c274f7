/*
 * Routes the local player's touch and joystick input into movement, target selection and teleport
 * requests for one cached player avatar, and also holds the player's attribute model and
 * scene-entry data. The static state in PlayerAvatarControl is set by SetPlayerAvatar and cleared
 * by Reset, and most entry points return early when no player is set or the avatar is dead. Touch
 * drags and joystick moves both go through WalkbyNormal, which either starts a new
 * obstacle-avoiding walk or re-checks the current one at intervals. Both paths end in _OnTouchUp,
 * which selects a creature or issues a walk through CallWalkCommand. Selection rings are pooled
 * per effect type in SelectEffects and tracked by CurrentSelectIndex, while teleport arrival is
 * polled by CheckIfArrivedTeleport, gated by enable flags, a server-fed disabled list and a
 * one-second cooldown, and then played locally, possibly after waiting for the avatar's body to
 * load.
 */
using ConfigData;
using VELNOZO;
using GameCore;
using GameLogic;
using Common;
using NetWorkUnit;
using UnityCommon;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Cameras;
using Debugger;
using LuaInterface;
using GameEffects;

namespace GameState
{
    /// <summary>
    /// All members are static, so this state outlives scenes until Reset or SetPlayerAvatar
    /// replaces the player and LeaveMode releases the click marker.
    /// </summary>
    public static class PlayerAvatarControl
    {
        /// <summary>
        /// Cached local avatar; methods dereference it only after checking _s_hasPlayer, which
        /// SetPlayerAvatar and Reset keep in step with it.
        /// </summary>
        private static GameLogic.PlayerAvatar _playerAvatar;

        /// <summary>
        /// Weak reference to the single pooled click-marker particle; EnterMode resets it to
        /// emptyptr and PlayGotoEffect creates it lazily.
        /// </summary>
        public static RefHolderPtr GotoEffect;
        /// <summary>
        /// One slot per select prefab, indexed by a creature's SelectEffectType minus one;
        /// SpawnCurrentSelectEffect fills slots lazily and later calls reuse them.
        /// </summary>
        public static EntitySelector[] SelectEffects;
        /// <summary>
        /// Index into SelectEffects of the ring currently shown, or -1 when no ring is active.
        /// </summary>
        public static int CurrentSelectIndex = -1;

        /// <summary>
        /// While true, WalkbyNormal only re-checks obstacle avoidance for the current walk instead
        /// of issuing a new one, until the input angle moves WalkAngleDiff degrees or more away
        /// from WalkToAngle.
        /// </summary>
        private static bool IsWalkToAngleSet;
        /// <summary>
        /// Input angle in degrees that the current drag or joystick walk was started for.
        /// </summary>
        public static float WalkToAngle = -1;
        private static float TouchDownTime;
        /// <summary>
        /// Seconds between avoidance re-checks in AvoidObstacleByJoyStick.
        /// </summary>
        private static float AvoidByJoyStickInterval = 0.1f;
        private static float AvoidByJoyStickTimePass;
        /// <summary>
        /// Raw direction requested by input, kept apart from PlayerMoveDir, which is the
        /// obstacle-adjusted direction the avatar is actually walking.
        /// </summary>
        public static Vector3 CurrentJoystickMoveDir;
        public static Vector3 PlayerMoveDir;
        /// <summary>
        /// Angle thresholds in degrees: WalkAngleDiff decides when to start a new walk,
        /// AvoidWalkAngleDiff ignores redirects smaller than it, and AvoidJoystickAngleDiff rejects
        /// redirects that stray too far from the input.
        /// </summary>
        internal static int WalkAngleDiff = 15;
        internal static int AvoidWalkAngleDiff = 2;
        internal static int AvoidJoystickAngleDiff = 70;
        /// <summary>
        /// A touch that moves within this many seconds of OnTouchStart is handled as tap-to-walk;
        /// after that it steers like a joystick.
        /// </summary>
        internal static float TouchSwitchToJoyStickInterval = 0.3f;
        /// <summary>
        /// Set by OnJoystickMove and cleared by OnJoystickMoveEnd; while set, OnTouchUp issues no
        /// walk and CallWalkCommand keeps the current target.
        /// </summary>
        public static bool IsJoyMove { get; private set; }
        /// <summary>
        /// Touches closer than this to the avatar on the XZ plane stop the avatar instead of moving
        /// it.
        /// </summary>
        public static float TouchDownDragDistance = 0.5f;

        /// <summary>
        /// Makes the next WalkbyNormal call start a fresh walk instead of only re-checking
        /// avoidance.
        /// </summary>
        public static void ResetWalkToAngleSet()
        {
            IsWalkToAngleSet = false;
        }

        public static GameLogic.PlayerAvatar PlayerAvatar
        {
            get { return PlayerAvatarControl._playerAvatar; }
        }

        /// <summary>
        /// Time.time of the last "cant_walk" notice, used with CantWalkNotifyCD to rate-limit it.
        /// </summary>
        private static float lastNotifyTime = 0;

        /// <summary>
        /// The handle is kept apart from the avatar reference so buffs of the previous player can
        /// still be cleared when the player is replaced or reset.
        /// </summary>
        static bool _s_hasPlayer = false;
        static long _s_PlayerHandle = 0;
        /// <summary>
        /// Combined with s_isAllTeleportDisabled in GetCanCheckTeleport; both must allow checking.
        /// </summary>
        static bool s_canCheckTeleport = true;

        /// <summary>
        /// Teleport ids disabled by the server, mapped to an optional warning text; a null or empty
        /// reason makes IsTeleportDisabled raise a player event instead of a warning.
        /// </summary>
        static Dictionary<int, string> s_disabledTeleports = new Dictionary<int, string>();
        static bool s_isAllTeleportDisabled = false;
        public static float s_disabledTeleportErrorInterval = 3f;
        /// <summary>
        /// realtimeSinceStartup of the last disabled-teleport notice; notices repeat at most once
        /// per s_disabledTeleportErrorInterval seconds.
        /// </summary>
        static float s_disabledTeleportErrorPass = 0f;

        public static bool HasPlayer { get { return _s_hasPlayer; } }
        static long PlayerHandle { get { return _s_PlayerHandle; } }

        /// <summary>
        /// Clears the old handle's buffs before dropping it, then broadcasts ePlayerAvatarUpdate so
        /// listeners see that no player is set.
        /// </summary>
        public static void Reset()
        {
            if (_s_PlayerHandle != 0)
            {
                SharedSingletonBehaviour<EntityBuffManager>.Instance.OnClearBuff(_s_PlayerHandle, true);
            }
            PlayerAvatarControl._playerAvatar = null;
            _s_hasPlayer = false;
            _s_PlayerHandle = 0;
            MsgDispatcher.SendMessage(GlobalEventType.ePlayerAvatarUpdate);
        }

        #region EnterMode/LeaveModel/Event Callback
        /// <summary>
        /// Subscribes to collectable notifications and clears the marker reference; SelectEffects
        /// is sized once from the prefab count and kept across re-entries so created rings are
        /// reused.
        /// </summary>
        public static void EnterMode()
        {
            MsgDispatcher.AddEventListener(GlobalEventType.ePlayerCollectableEntity, OnEntityCollectable);
            GotoEffect = RefHolderPtr.emptyptr;

            if (SelectEffects == null)
                SelectEffects = new EntitySelector[Framework.EntityStaticPrefabs.Instance.SelectPrefabs.Count];
        }

        /// <summary>
        /// Undoes EnterMode: kills the click marker if it still exists and removes the collectable
        /// listener.
        /// </summary>
        public static void LeaveMode()
        {
            if (GotoEffect.IsVaild)
            {
                GotoEffect.Object.KillSelf();
                GotoEffect = RefHolderPtr.emptyptr;
            }
            MsgDispatcher.RemoveEventListener(GlobalEventType.ePlayerCollectableEntity, OnEntityCollectable);
        }
        #endregion

        /// <summary>
        /// Returns 0 when no player is set, otherwise the avatar's gem attribute unchanged.
        /// </summary>
        public static uint GetWeaponType()
        {
            if (!_s_hasPlayer) return 0;
            return _playerAvatar.attribute.gem;
        }

        /// <summary>
        /// Coordinates arrive in centimetres; the model keeps the raw ints while the avatar
        /// receives metres, e.g. x=1250 becomes 12.5. The model is updated even with no avatar;
        /// with stop the avatar is placed as a server position and sent a stop event, otherwise it
        /// is only moved.
        /// </summary>
        public static void ResetLocation(int x, int y, bool stop = true)
        {
            PlayerAvatarModel.Instance().SetLocation(x, y);
            if (_s_hasPlayer)
            {
                float xx = ((float)x) * CMETER_TO_METER;
                float yy = ((float)y) * CMETER_TO_METER;
                if (stop)
                {
                    _playerAvatar.SetLocationXZByServer(xx, yy);
                    _playerAvatar.OnEntityEvent(Framework.EntityEventType.eStopMove, xx, yy);
                }
                else
                {
                    _playerAvatar.SetLocationXZ(xx, yy);
                }
            }
        }

        #region Walk
        /// <summary>
        /// Shared entry for drag and joystick directions. With WalkToAngle 90 and input 100, diff
        /// is 10, below 15, so only avoidance is re-checked; input 110 gives 20 and starts a new
        /// walk. Facing follows the input angle on every call, even when no walk is issued.
        /// </summary>
        public static void WalkbyNormal(Vector3 direction, GameObject go)
        {
            float angle = TransformUtil.Axis2Angle(direction);
            float diff = Mathf.Abs(angle - WalkToAngle);
            if (!IsWalkToAngleSet || (diff >= WalkAngleDiff))
            {
                WalkByJoyStick(direction, go, angle);
            }
            else
            {
                AvoidObstacleByJoyStick(direction, go, angle);
            }
            _playerAvatar.ChangeDir((int)angle, true);
        }

        /// <summary>
        /// Asks the pathfinder for a reachable point along the input direction; on eStop nothing
        /// changes and the previous walk state is kept.
        /// </summary>
        static void WalkByJoyStick(Vector3 direction, GameObject go, float angle)
        {
            Vector3 avoidDir;
            float avoidDistance = 0f;
            AStarPathFinder.AvoidResult result = _playerAvatar.AvoidObstacleOnDirection(direction, out avoidDir, out avoidDistance);
            if (result == AStarPathFinder.AvoidResult.eStop)
            {
                return;
            }

            // Horizontal unit vector from the avatar toward the avoidance point.
            Vector3 moveDir = avoidDir - _playerAvatar.ThisTransform.position;
            moveDir.y = 0f;
            moveDir = moveDir.normalized;

            // A redirect bending more than AvoidJoystickAngleDiff degrees from the input is
            // dropped, so the avatar is not steered sideways away from where the player points.
            if (result == AStarPathFinder.AvoidResult.eRedirect && Vector3.Angle(direction, moveDir) > AvoidJoystickAngleDiff)
            {
                return;
            }
            
            // Commits the walk: records input, angle and adjusted direction, then walks to the
            // avoidance point through _OnTouchUp with no filter, no enemy selection and no click
            // marker. The timer reset makes the first re-check wait a full interval.
            CurrentJoystickMoveDir = direction;
            WalkToAngle = angle;
            IsWalkToAngleSet = true;
            PlayerMoveDir = moveDir;
            _playerAvatar.ShowDirectionArrow(true);
            StopGotoEffect();
            _OnTouchUp(avoidDir, go, null, true, false, true, false);
            AvoidByJoyStickTimePass = 0f;
        }

        /// <summary>
        /// Runs on each input update while the angle stays within WalkAngleDiff; at 60 fps and a
        /// 0.1 s interval it does work about every sixth frame.
        /// </summary>
        static void AvoidObstacleByJoyStick(Vector3 direction, GameObject go, float angle)
        {
            AvoidByJoyStickTimePass += Time.deltaTime;
            if (AvoidByJoyStickTimePass < AvoidByJoyStickInterval)
            {
                return;
            }
            AvoidByJoyStickTimePass = 0f;

            Vector3 avoidDir;
            float avoidDistance = 0f;
            // Probes along the walked direction rather than the raw input, so an ongoing detour is
            // what gets re-evaluated.
            AStarPathFinder.AvoidResult result = _playerAvatar.AvoidObstacleOnDirection(PlayerMoveDir, out avoidDir, out avoidDistance);
            if (result == AStarPathFinder.AvoidResult.eStop)
            {
                return;
            }

            if (result == AStarPathFinder.AvoidResult.eRedirect)
            {
                Vector3 dir = avoidDir - _playerAvatar.ThisTransform.position;
                dir.y = 0f;
                dir = dir.normalized;
                // A redirect is taken only if it stays within AvoidJoystickAngleDiff of the input
                // and differs from the current path by at least AvoidWalkAngleDiff; smaller
                // changes would only re-issue the same walk.
                if (Vector3.Angle(CurrentJoystickMoveDir, dir) > AvoidJoystickAngleDiff)
                {
                    return;
                }
                if (Vector3.Angle(PlayerMoveDir, dir) < AvoidWalkAngleDiff)
                {
                    return;
                }

                PlayerMoveDir = dir;
                _playerAvatar.ShowDirectionArrow(true);
                StopGotoEffect();
                _OnTouchUp(avoidDir, go, null, true, false, true, false);
            }
            else
            {
                // Without a redirect, a clear path that now deviates from the input by more than
                // WalkAngleDiff clears the flag, so the next WalkbyNormal call issues a fresh walk
                // toward the input.
                Vector3 dir = avoidDir - _playerAvatar.ThisTransform.position;
                dir.y = 0f;
                dir = dir.normalized;
                if (Vector3.Angle(CurrentJoystickMoveDir, dir) > WalkAngleDiff)
                {
                    IsWalkToAngleSet = false;
                }
            }
        }

        /// <summary>
        /// Handles a held or moving touch at world point p. Within TouchSwitchToJoyStickInterval of
        /// OnTouchStart it acts as tap-to-walk to p; later, the avatar-to-touch direction steers
        /// like a joystick, e.g. start at 5.0 s, move at 5.2 s walks to p, move at 5.4 s steers.
        /// </summary>
        public static void OnTouchDown(Vector3 p, GameObject go, HashSet<eEntityType> filter, bool callWalkCommand)
        {
            if (!_s_hasPlayer || _playerAvatar.IsDead)
            {
                return;
            }

            Vector3 dragDir = p - _playerAvatar.transform.position;
            dragDir.y = 0;
            // A touch on or next to the avatar stops current movement and does nothing else.
            if (dragDir.magnitude < TouchDownDragDistance)
            {
                if (_playerAvatar.IsMoving)
                {
                    _playerAvatar.StopMove(true, true);
                }
                return;
            }

            // Unscaled time keeps the tap-versus-drag window independent of Time.timeScale.
            float currentTime = Time.unscaledTime;
            if (currentTime - TouchDownTime < TouchSwitchToJoyStickInterval)
            {
                _OnTouchUp(p, go, filter, callWalkCommand);
            }
            else
            {
                Vector3 dir = dragDir.normalized;
                WalkbyNormal(dir, go);
            }
        }
        #endregion

        /// <summary>
        /// Records the touch start time used by OnTouchDown and forces the next drag to start a
        /// fresh walk.
        /// </summary>
        public static void OnTouchStart()
        {
            if (!_s_hasPlayer)
            {
                return;
            }
            TouchDownTime = Time.unscaledTime;
            IsWalkToAngleSet = false;
        }

        /// <summary>
        /// On release, walks or selects at p unless the joystick is in control; the direction arrow
        /// is hidden either way.
        /// </summary>
        public static void OnTouchUp(Vector3 p, GameObject go, HashSet<eEntityType> filter, bool callWalkCommand)
        {
            if (!_s_hasPlayer || _playerAvatar.IsDead)
            {
                return;
            }
            
            if(!IsJoyMove)
            {
                _OnTouchUp(p, go, filter, callWalkCommand);
            }
            _playerAvatar.ShowDirectionArrow(false);
        }

        /// <summary>
        /// The flag is cleared before the player check so each new stick gesture starts a fresh
        /// walk; the arrow is shown only when no main command is running.
        /// </summary>
        public static void OnJoystickMoveStart()
        {
            IsWalkToAngleSet = false;

            if (!_s_hasPlayer || _playerAvatar.IsDead)
            {
                return;
            }
            _playerAvatar.OnEntityEvent(Framework.EntityEventType.ePlayerJoystickMove);
            if (_playerAvatar.RunningMainCommand == null)
            {
                _playerAvatar.ShowDirectionArrow(true);
            }
        }

        /// <summary>
        /// If the stick is released without any OnJoystickMove, the joystick event is still raised.
        /// Movement stops unless a moving skill is being cast, and IsJoyMove is always cleared at
        /// the end.
        /// </summary>
        public static void OnJoystickMoveEnd()
        {
            if (!_s_hasPlayer || _playerAvatar.IsDead)
            {
                return;
            }

            if (!IsJoyMove)
            {
                _playerAvatar.OnEntityEvent(Framework.EntityEventType.ePlayerJoystickMove);
            }

            if (!_playerAvatar.IsCastMovingSkill())
            {
                _playerAvatar.ShowDirectionArrow(false);
                _playerAvatar.StopMove(true, true);
            }

            IsJoyMove = false;
        }

        /// <summary>
        /// While a main command runs, stick input only marks IsJoyMove. Otherwise the stick angle
        /// rotates the camera's flattened forward about the Y axis, so pushes are relative to the
        /// camera view.
        /// </summary>
        public static void OnJoystickMove(Vector2 move)
        {
            if (!_s_hasPlayer || _playerAvatar.IsDead)
            {
                return;
            }

            IsJoyMove = true;
            if (_playerAvatar.RunningMainCommand != null)
            {
                return;
            }

            float angle = TransformUtil.Axis2Angle(move);
            Vector3 dir;
            MapCamera mapCam = MapCamera.Instance;
            if (mapCam != null)
            {
                dir = mapCam.transform.forward;
                dir.y = 0;
                dir = Quaternion.Euler(0f, angle, 0f) * dir.normalized;
            }
            else
            {
                // With no map camera, the stick angle is applied to world forward.
                dir = Quaternion.Euler(0f, angle, 0f) * Vector3.forward;
            }
            WalkbyNormal(dir, null);
        }

        /// <summary>
        /// 执行触碰操作
        /// </summary>
        /// <param name="p">点击位置</param>
        /// <param name="go">点击物体</param>
        /// <param name="filter">优先可点击实体过滤</param>
        /// <param name="callWalkCommand">是否允许移动</param>
        public static void _OnTouchUp(Vector3 p, GameObject go, HashSet<eEntityType> filter, bool callWalkCommand, bool selectEnemy = true, bool movetoTargetOnFilterout = true, bool showGotoEffect = true)
        {
            // Save-power mode also blocks every touch action.
            if (!_s_hasPlayer || _playerAvatar.IsDead || SavePowerModeSet.isSaveMode)
            {
                return;
            }
            // Hits on the actor layer resolve to the Creature in the hit object's parents; any
            // other hit, including none, is treated as terrain.
            if (go && (go.layer == SceneDefault.LAYER_ACTOR))
            {
                Creature creature = go.GetComponentInParent<Creature>();
                
                if (creature != null && creature.IsSelectable)
                {
                    // Touching the player's own avatar only raises the touch-actor event.
                    if (creature == _playerAvatar)
                    {
                        _playerAvatar.OnEntityEvent(Framework.EntityEventType.ePlayerTouchActor);
                    }
                    else
                    {
                        bool pickObject = false;
                        if (creature != null)
                        {
                            // Enemies are picked when selectEnemy is set; other creatures only
                            // when their type is in filter, and a filtered pick also raises
                            // ePlayerTouchActor.
                            if (selectEnemy && _playerAvatar.IsEnemy(creature))
                            {
                                pickObject = true;
                            }

                            bool filtered = true;
                            if (pickObject || (filter != null && filter.Contains(creature.EntityType)))
                            {
                                OnSelectTarget(creature);
                                filtered = false;

                                if (!pickObject)
                                {
                                    _playerAvatar.OnEntityEvent(Framework.EntityEventType.ePlayerTouchActor);
                                }
                            }

                            // A creature that was not picked is walked toward at its nearest
                            // approach point, unless the avatar is already walking there; a
                            // successful walk returns so the marker keeps playing.
                            if (callWalkCommand && filtered && movetoTargetOnFilterout)
                            {
                                //计算近点
                                Vector3 nearestPosition;
                                float del = creature.GetNearestPosition(_playerAvatar, 0f, out nearestPosition);
                                if (del >= 0 && !PlayerAvatar.IsWalkingTo(nearestPosition,0.625f))
                                {
                                    if(CallWalkCommand(nearestPosition, showGotoEffect))
                                    {
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                if (callWalkCommand)
                {
                    if(CallWalkCommand(p, showGotoEffect))
                    {
                        return;
                    }
                }
            }
            
            // Reached when no walk was issued, so any click marker fades out.
            StopGotoEffect();

        }

        /// <summary>
        /// Returns true when the walk was accepted or queued behind a skill. If the avatar cannot
        /// walk, the "cant_walk" text is shown at most once per CantWalkNotifyCD and false is
        /// returned.
        /// </summary>
        static bool CallWalkCommand(Vector3 p, bool showGotoEffect)
        {
            if (!_playerAvatar.CanWalk)
            {
                if (lastNotifyTime + Framework.GameInterface.CantWalkNotifyCD < Time.time)
                {
                    lastNotifyTime = Time.time;
                    string str = Language.Get("cant_walk");
                    if (!string.IsNullOrEmpty(str))
                    {
                        Framework.GameInterface.SendPlayerNotify(str);
                    }
                }
                return false;
            }
            // Joystick walks keep the current target; tap walks clear it and raise the
            // terrain-touch event.
            if (IsJoyMove)
            {
                _playerAvatar.OnEntityEvent(Framework.EntityEventType.ePlayerJoystickMove);
            }
            else
            {
                if (PlayerAvatarControl._playerAvatar.CurrentTargetPtr != null)
                {
                    OnSelectTarget(null);
                }
                _playerAvatar.OnEntityEvent(Framework.EntityEventType.ePlayerTouchTerrain);
            }
            _playerAvatar.ShowGotoMarker = showGotoEffect;
            eWalkCommandResult commandResult = _playerAvatar.CommandWalk(p);
            // A walk blocked by a skill is stored as a tail command to run later, and counts as
            // success.
            if (commandResult == eWalkCommandResult.eBlockBySkill)
            {
                _playerAvatar.SetTailCommand(new GameState.Command.TailCommand(GameState.Command.eCommandType.eWalkCommand, p));
                return true;
            }
            // A raw result of 0 counts as success together with eOK.
            return (commandResult == 0 || commandResult == eWalkCommandResult.eOK);
        }

        public static void OnDoubleTap(GameObject go, Vector3 p)
        {
            if (!_s_hasPlayer)
            {
                return;
            }
            if (go.layer == SceneDefault.LAYER_ACTOR)
            {
                return;
            }
        }

        /// <summary>
        /// Null clears the target and returns the AI lock to manual; a creature locks it in select
        /// mode. The Unity bool test also treats destroyed objects as null.
        /// </summary>
        public static void OnSelectTarget(GameLogic.Creature obj = null)
        {
            if (!_s_hasPlayer)
            {
                return;
            }
            _playerAvatar.SetCurrentTarget(obj, true);
            _playerAvatar.SetPreferredTarget(obj);
            _playerAvatar.AILockMode = obj ? EntityAIConfig.eSelectLockMode.eSelect : EntityAIConfig.eSelectLockMode.eManual;
        }

        /// <summary>
        /// Clears the target only when the dead creature is the current target.
        /// </summary>
        public static void OnEntityDead(GameLogic.Creature obj)
        {
            if (_s_hasPlayer)
            {
                if (_playerAvatar.CurrentTarget == obj)
                {
                    _playerAvatar.SetCurrentTarget(null, true);
                }
            }
        }

        /// <summary>
        /// Moves the shown ring back under the entity root and clears its target; the index resets
        /// only when that ring is enabled.
        /// </summary>
        public static void ClearCurrentSelectEffect()
        {
            if (CurrentSelectIndex < 0)
                return;
            var select = PlayerAvatarControl.SelectEffects[PlayerAvatarControl.CurrentSelectIndex];
            if (select != null)
            {
                if (select.enabled)
                {
                    select.transform.SetParent(EntityManager.Instance.entityRoot, true);
                    select.ClearTarget();
                    PlayerAvatarControl.CurrentSelectIndex = -1;
                }
            }
        }

        /// <summary>
        /// SelectEffectType is one-based, so type 2 uses slot 1; callers check that it is above 0.
        /// The ring is scaled on X and Z by the target's shadow scale and follows it through a weak
        /// pointer.
        /// </summary>
        private static void SpawnCurrentSelectEffect(Creature targetent)
        {
            PlayerAvatarControl.CurrentSelectIndex = targetent.SelectEffectType - 1;
            var select = PlayerAvatarControl.SelectEffects[PlayerAvatarControl.CurrentSelectIndex];
            if (select == null)
            {
                select = Framework.EntityStaticPrefabs.Instance.CreateSelectEffect(PlayerAvatarControl.CurrentSelectIndex);
                PlayerAvatarControl.SelectEffects[PlayerAvatarControl.CurrentSelectIndex] = select;
            }
            select.transform.localScale = new Vector3(targetent.mShadowScale, 1, targetent.mShadowScale);
            select.SetTarget(targetent.ThisWeakPtr);
        }

        /// <summary>
        /// Moves the ring and selection callbacks to the new target. The old ring is cleared first
        /// only when the new target needs another ring type; the same type is just retargeted. The
        /// old target's OnDeselected runs before the new OnSelected.
        /// </summary>
        public static void SwapSelectionEffect(CreaturePtr oldtarget, CreaturePtr newtarget)
        {
            if (!newtarget.IsVaild)
            {
                if(oldtarget.IsVaild)
                {
                    oldtarget.Object.OnDeselected();
                }
                ClearCurrentSelectEffect();
            }
            else
            {
                var newcreature = newtarget.Object;
                if (newcreature.SelectEffectType > 0)
                {
                    if (newcreature.SelectEffectType - 1 != PlayerAvatarControl.CurrentSelectIndex)
                    {
                        ClearCurrentSelectEffect();
                    }
                    SpawnCurrentSelectEffect(newcreature);
                }
                else
                {
                    ClearCurrentSelectEffect();
                }

                if(oldtarget.IsVaild)
                {
                    oldtarget.Object.OnDeselected();
                }
                newcreature.OnSelected();
            }

        }

        /// <summary>
        /// Starts the "chase_capture" AI on the avatar and reports whether it started.
        /// </summary>
        public static bool Capture()
        {
            bool flag = _playerAvatar.StartAI("chase_capture");
            if (!flag)
            {
                return false;
            }
            return true;
        }

        #region Collectable
        /// <summary>
        /// Expects args[0] as the entity handle and args[1] as a flag; the handle becomes the
        /// interactable entity only when the flag is true and the entity is found, otherwise it is
        /// reset to 0.
        /// </summary>
        static void OnEntityCollectable(object[] args = null)
        {
            long handle = (long)args[0];
            bool flag = (bool)args[1];
            if (!flag)
            {
                PlayerAvatarModel.Instance().InteractableEntity = 0;
                return;
            }
            Creature creature = null;
            if (!EntityManager.Instance.FindEntity(handle, out creature))
            {
                PlayerAvatarModel.Instance().InteractableEntity = 0;
                return;
            }
            PlayerAvatarModel.Instance().InteractableEntity = handle;
        }
        #endregion

        /// <summary>
        /// Lifts the player plane collider's centre to the avatar's height, then raycasts up to
        /// 3000 units; a miss returns the avatar's position and no player returns zero.
        /// </summary>
        public static Vector3 GetTouchPosition(Ray ray)
        {
            if (_s_hasPlayer)
            {
                BoxCollider collider = EntityManager.mMainPlayerPlane;
                Vector3 p = _playerAvatar.ThisTransform.position;
                Vector3 center = collider.center;
                center.y = p.y;
                collider.center = center;
                RaycastHit hit;
                if (collider.Raycast(ray, out hit, 3000f))
                    p = hit.point;
                return p;
            }
            else
            {
                return Vector3.zero;
            }
        }

        /// <summary>
        /// Same plane raycast, returning the horizontal direction from the avatar to the hit; a
        /// miss, no collider or no player gives zero.
        /// </summary>
        public static Vector3 GetTouchDirection(Ray ray)
        {
            if (_s_hasPlayer)
            {
                BoxCollider collider = EntityManager.mMainPlayerPlane;
                if (collider != null)
                {
                    Vector3 p = _playerAvatar.ThisTransform.position;
                    Vector3 center = collider.center;
                    center.y = p.y;
                    collider.center = center;
                    RaycastHit hit;
                    Vector3 dir = Vector3.zero;
                    if (collider.Raycast(ray, out hit, 3000f))
                    {
                        dir = (hit.point - p).normalized;
                        dir.y = 0;
                    }
                    return dir;
                }
            }
            return Vector3.zero;
        }

        /// <summary>
        /// 点击目标时会播放的点击效果
        /// </summary>
        /// <param name="pos"></param>
        public static void PlayGotoEffect(Vector3 pos)
        {
            // Reuses the single marker particle, creating it on first use or after it has gone.
            RefHolderParticle particle;
            if (!GotoEffect.IsVaild)
            {
                particle = Framework.EntityStaticPrefabs.Instance.CreateGotoEffect();
                GotoEffect = particle.ThisWeakPtr;
            }
            else
            {
                particle = GotoEffect.Object as RefHolderParticle;
            }
            particle.transform.SetParent(EntityManager.Instance.entityRoot,false);
            RaycastHit hit;
            // The marker sits 0.2 units along the ground normal above the ground hit found at
            // pos's X and Z, ignoring pos.y.
            AStarPathFinder.GridMap.Instance.DetectGroundRaycastHit(pos.x, pos.z, out hit);
            Vector3 n = hit.normal;
            Transform trans = particle.transform;
            trans.position = hit.point + n * 0.2f;
            // Rotates from the marker's current up to the ground normal, applied on top of its
            // current rotation, so it lies flat on slopes.
            trans.rotation = Quaternion.FromToRotation(trans.up, n) * trans.rotation;
            particle.Wakeup();
        }

        /// <summary>
        /// Fades the marker out after 0.2 s instead of killing it, so PlayGotoEffect can reuse it.
        /// </summary>
        public static void StopGotoEffect()
        {
            if (GotoEffect != null && GotoEffect.IsVaild)
            {
                RefHolderParticle particle = GotoEffect.Object as RefHolderParticle;
                particle.DelayGotoSleep(0.2f);
            }
        }

        /// <summary>
        /// Clears buffs of the previous handle first. For a new player, each non-player creature
        /// re-inits its AI property and camp with this player set, then HUD conditions are
        /// refreshed and stored private chat for the player's id is loaded; null marks that no
        /// player is set.
        /// </summary>
        public static void SetPlayerAvatar(GameLogic.PlayerAvatar player)
        {
            if (_s_PlayerHandle != 0)
            {
                SharedSingletonBehaviour<EntityBuffManager>.Instance.OnClearBuff(_s_PlayerHandle, true);
            }
            PlayerAvatarControl._playerAvatar = player;

            if (player != null)
            {
                _s_hasPlayer = true;
                _s_PlayerHandle = player.Handle;

                Dictionary<long, Creature> creatures = GameLogic.EntityManager.Instance.Entities;
                foreach (KeyValuePair<long, Creature> pair in creatures)
                {
                    Creature creature = pair.Value;
                    if (creature.EntityType == eEntityType.PlayerAvatar)
                    {
                        continue;
                    }
                    creature.InitAIProperty();
                    creature.InitCampOfType();
                }

                HUDCanvasConditionConfig.Instance.RefreshHUDCondition();
                Framework.ChatInterface.Instance.LoadLocalPricateChatMsg((int)player.attribute.id);
            }
            else
            {
                _s_hasPlayer = false;
                _s_PlayerHandle = 0;
            }
        }

        /// <summary>
        /// True only when a ring is shown, enabled and targeting so.
        /// </summary>
        public static bool IsSelected(Creature so)
        {
            if (CurrentSelectIndex < 0)
            {
                return false;
            }
            var select = PlayerAvatarControl.SelectEffects[PlayerAvatarControl.CurrentSelectIndex];
            if (select != null)
            {
                if (select.enabled)
                {
                    return select.IsTarget(so);
                }
            }
            return false;
        }

        /// <summary>
        /// Rebuilds the ring for so; as in SpawnCurrentSelectEffect, its SelectEffectType must be
        /// above 0.
        /// </summary>
        public static void ReSelect(Creature so)
        {
            ClearCurrentSelectEffect();
            SpawnCurrentSelectEffect(so);
        }

        /// <summary>
        /// Toggles teleport checks; GetCanCheckTeleport also requires that not all teleports are
        /// disabled.
        /// </summary>
        public static void EnableCheckTeleport(bool b)
        {
            s_canCheckTeleport = b;
        }

        public static bool GetCanCheckTeleport()
        {
            return s_canCheckTeleport && !s_isAllTeleportDisabled;
        }
        
        /// <summary>
        /// A cross-scene teleport into a scene whose minimum level exceeds the player's is blocked
        /// with a warning. Ids in the disabled list always return true, but the notice is
        /// rate-limited: with a 3 s interval, entering at 10, 11 and 14 s notifies at 10 and 14.
        /// </summary>
        public static bool IsTeleportDisabled(teleportconfig config, PlayerAvatar player)
        {
            if (config.toSceneid != config.fromSceneid)
            {
                var sceneconfig = SceneModel.Instance().GetSceneConfig((ushort)config.toSceneid);
                if (null != sceneconfig)
                    if (sceneconfig.minlevel > PlayerAvatarControl.PlayerAvatar.attribute.level)
                    {
                        Framework.GameInterface.SendPlayerWarning(Language.Get("teleport_error_level"));
                        return true;
                    }
            }
            string gotoReason = null;
            if (s_disabledTeleports.TryGetValue(config.id, out gotoReason))
            {
                bool gotoWarning = Time.realtimeSinceStartup - s_disabledTeleportErrorPass > s_disabledTeleportErrorInterval;
                if (gotoWarning)
                {
                    s_disabledTeleportErrorPass = Time.realtimeSinceStartup;
                    if (string.IsNullOrEmpty(gotoReason))
                    {
                        player.OnEntityEvent(Framework.EntityEventType.ePlayerEnterDisabledTeleport, config.id);
                    }
                    else
                    {
                        Framework.GameInterface.SendPlayerWarning(gotoReason);
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Applies only the scene level check of IsTeleportDisabled, without the disabled-id list.
        /// </summary>
        public static bool IsTransferPoinDisabled(teleportconfig config, PlayerAvatar player)
        {
            if (config.toSceneid != config.fromSceneid)
            {
                var sceneconfig = SceneModel.Instance().GetSceneConfig((ushort)config.toSceneid);
                if (null != sceneconfig)
                    if (sceneconfig.minlevel > PlayerAvatarControl.PlayerAvatar.attribute.level)
                    {
                        Framework.GameInterface.SendPlayerWarning(Language.Get("teleport_error_level"));
                        return true;
                    }
            }

            return false;
        }

        /// <summary>
        /// Null ids clears the whole list. Otherwise the arrays are read in parallel by index and
        /// must be at least ids.Length long; a true flag disables the id with its reason, false
        /// re-enables it, and ids not mentioned keep their state.
        /// </summary>
        public static void SetTeleportDisabled(int[] ids, bool[] flags, string[] disableReasons)
        {
            if (ids == null)
            {
                s_disabledTeleports = new Dictionary<int, string>();
                return;
            }
            for (int i = 0; i < ids.Length; i++)
            {
                int id = ids[i];
                string reason = disableReasons[i];
                bool enabled = flags[i];
                if (!enabled)
                {
                    s_disabledTeleports.Remove(id);
                }
                else
                {
                    s_disabledTeleports[id] = reason;
                }
            }
        }

        public static void SetAllTeleportDisabled(bool flag)
        {
            s_isAllTeleportDisabled = flag;
        }
        
        /// <summary>
        /// Restores the default of no teleports disabled.
        /// </summary>
        private static void ResetTeleportDisabled()
        {
            s_disabledTeleports = new Dictionary<int, string>();
            s_isAllTeleportDisabled = false;
        }
        #region 瞬移相关

        public static float s_teleportCheckInterval = 3f;
        /// <summary>
        /// Set in DoJump; with mIntervelTime it gives a one-second cooldown before the next arrival
        /// check.
        /// </summary>
        static float mLastJumpTime = 0;
        private const float mIntervelTime = 1f;


        /// <summary>
        /// Polled arrival check that returns true when a teleport is triggered. It skips when no
        /// player is set, checks are disabled, within the cooldown, or under the reverse abnormal
        /// state; the position is truncated to ints for the teleport lookup.
        /// </summary>
        public static bool CheckIfArrivedTeleport()
        {
            if (!HasPlayer)
                return false;
            if (!PlayerAvatarControl.GetCanCheckTeleport())
                return false;
            if (Time.realtimeSinceStartup - mLastJumpTime < mIntervelTime)
                return false;
            if (PlayerAvatar.GetAbnormalCondition(eAbnormal.eAbnormal_Reverse))
                return false;
            teleportconfig config = null;
            float x, y;
            PlayerAvatar.GetPositionXZ(out x, out y);
            EntityManager.Instance.IsStandInTeleport((int)x, (int)y, 6, out config);
            if (null == config)
                return false;

            DepartFromTeleport(config.id, config.toPosx, config.toPosy, (int)PlayerAvatar.Dir, config.behaviorid, config.changebehaviorid);
            return true;
        }

        /// <summary>
        /// A teleport with no behavior id, or one not found as a train station, is sent to the
        /// server and applied immediately. Otherwise Lua's fake awake runs, then DoJump happens now
        /// or once the body has loaded.
        /// </summary>
        static void DepartFromTeleport(int teleportId, int x, int y, int direction, int behaviorid, int changebehaviorid)
        {
            bool isTeleportPoint = true;
            var serverCenter = SceneMap.MapManager.Instance.GetTrainsServerCenter();
            if (serverCenter == null || serverCenter.FindTrainStation(teleportId) == null)
            {
                isTeleportPoint = false;
            }

            if (behaviorid == 0 || !isTeleportPoint)
            {
                Framework.GameInterface.Req_JumpToServer(teleportId);
                Framework.StorySystem.Instance.SetJumpPositon(direction, x, y);
                EntityManager.DOTeleportImmediate(PlayerAvatar, direction, x, y);
                return;
            }
            LuaTable luaTable = PlayerAvatar.GetLuaTable();
            if (luaTable != null)
                luaTable.Call("CsharpCallFakeAwake", luaTable, false);
            if (!PlayerAvatar.IsBodyLoaded())
            {
                PlayerAvatar.StartCoroutine(WaitForFakeAwake(x, y, teleportId, behaviorid, direction, isTeleportPoint));
            }
            else
            {
                DoJump(x, y, teleportId, behaviorid, direction, isTeleportPoint);
            }
        }

        /// <summary>
        /// Runs as a coroutine on the avatar, checking IsBodyLoaded each frame before jumping, so
        /// it ends if the avatar's object is destroyed first.
        /// </summary>
        static IEnumerator WaitForFakeAwake(float x, float y, int extraid, int bid, int dir, bool isTeleportPoint)
        {
            yield return new WaitUntil(PlayerAvatar.IsBodyLoaded);
            DoJump(x, y, extraid, bid, dir, isTeleportPoint);
        }

        /// <summary>
        /// Stamps the cooldown, tells the server and story system, marks the jump as
        /// player-initiated, and stops all commands before starting the teleport command so no
        /// queued command runs afterward.
        /// </summary>
        static void DoJump(float x, float y, int extraid, int bid, int dir, bool isTeleportPoint)
        {
            mLastJumpTime = Time.realtimeSinceStartup;
            Framework.GameInterface.Req_JumpToServer(extraid);
            Framework.StorySystem.Instance.SetJumpPositon(dir, x, y);
            PlayerAvatar.IsSendJumpActively = true;
            PlayerAvatar.StopAllCommands();
            PlayerAvatar.CommandTeleport(x, y, extraid, bid, dir, isTeleportPoint);
        }
        #endregion


        /// <summary>
        /// Multiplying centimetres by this gives metres.
        /// </summary>
        public const float CMETER_TO_METER = 0.01f;
    }

    /// <summary>
    /// Singleton holding the player's network attributes, config lookups and the current
    /// interactable entity handle.
    /// </summary>
    public class PlayerAvatarModel : Singleton<PlayerAvatarModel>
    {
        public NetWorkUnit.actor_attr Attributes;
        protected ConfigData.RawDataIntDictionary<ConfigData.actorinitconfig> mInitConfig;
        protected ConfigData.RawDataIntDictionary<ConfigData.mountoffsetconfig> mMountoffsetconfig;

        /// <summary>
        /// 玩家可交互物体
        /// </summary>
        public long InteractableEntity;

        /// <summary>
        /// Reported as 0 while Attributes is null, even if a handle was stored earlier.
        /// </summary>
        long _mHandle;
        public long PlayerHandle
        {
            get
            {
                if (Attributes == null)
                {
                    return 0;
                }
                return _mHandle;
            }
        }

        /// <summary>
        /// Both config tables are loaded once, when the singleton is created.
        /// </summary>
        public PlayerAvatarModel()
        {
            mInitConfig = ConfigData.actorinitconfig.CreateRawDataIntDictionary(null);
            mMountoffsetconfig = ConfigData.mountoffsetconfig.CreateRawDataIntDictionary(null);
        }

        public ConfigData.actorinitconfig GetAvatarDefault(int job)
        {
            return mInitConfig.Get(job);
        }

        /// <summary>
        /// job is one-based into the per-job offset list, so job 2 reads index 1; a missing config
        /// entry, a null list or a list too short returns 0.
        /// </summary>
        public float GetAdBoardOffset(int modeId, int job)
        {
            var offsetData = mMountoffsetconfig.Get(modeId);
            if (offsetData == null)
            {
                return 0;
            }
            var arr = offsetData.adBoardOffset;
            if (arr == null || arr.Count <= job - 1)
            {
                return 0;
            }
            else
            {
                return arr[job - 1];
            }
        }

        public void EnterState()
        {
        }

        /// <summary>
        /// Attributes must already be set; ResetLocation calls this even when no avatar exists.
        /// </summary>
        public void SetLocation(int x, int y)
        {
            Attributes.x = x;
            Attributes.y = y;
        }

        /// <summary>
        /// Dropping the attributes also makes PlayerHandle return 0.
        /// </summary>
        public void LeaveState()
        {
            Attributes = null;
        }

        /// <summary>
        /// Sex 1 maps to icon_head_1; 2 and any other value map to icon_head_2.
        /// </summary>
        public string GetActorIconName(int sex)
        {
            switch (sex)
            {
                case 1:
                    {
                        return "icon_head_1";
                    }
                case 2:
                    {
                        return "icon_head_2";
                    }
            }
            return "icon_head_2";
        }

        /// <summary>
        /// Keeps the cached handle in step with the attributes, 0 for null.
        /// </summary>
        public void SetAttribute(NetWorkUnit.actor_attr attr)
        {
            Attributes = attr;
            if (attr == null)
            {
                _mHandle = 0;
            }
            else
            {
                _mHandle = attr.handle;
            }
        }

        #region 更新监听

        public void AddListenerInt(UnityEngine.Events.UnityAction<int, int, int> call) {
        }

        public void AddListenerULong(UnityEngine.Events.UnityAction<int, ulong, ulong> call) {
        }

        public void AddListenerUInt(UnityEngine.Events.UnityAction<int, uint, uint> call) {
        }

        public void RemoveListenerInt(UnityEngine.Events.UnityAction<int, int, int> call) {
        }

        public void RemoveListenerUInt(UnityEngine.Events.UnityAction<int, uint, uint> call) {
        }

        public void RemoveListenerULong(UnityEngine.Events.UnityAction<int, ulong, ulong> call) {
        }

        #endregion
    }

    public static class SceneControl
    {
        public static void Init()
        {
        }

    }

    /// <summary>
    /// Data passed when entering a scene.
    /// </summary>
    public class SceneEnterParam
    {
        /// <summary>
        /// FB 场景 ID
        /// </summary>
        public ushort Fb_id;

        /// <summary>
        /// 场景 ID
        /// </summary>
        public ushort Scene_id;

        public int Player_x;

        public int Player_y;
        public int IsTeleported;

        public string SceneName;
        public string MapName;
        public string OwnerName;

        /// <summary>
        /// 摄影机参数
        /// </summary>
        public int camera_param_id;

        /// <summary>
        /// 地图文件名称
        /// </summary>
        public int map_file_name;
    }
}
