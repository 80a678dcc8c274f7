/*
 * A scene trap creature whose position, speed, path and visibility come from a server monster
 * attribute; coordinate and speed fields are scaled by 0.01 into world units. If the attribute
 * marks it as path-driven, Update advances a travelled distance each frame and places the trap by
 * interpolating between weighted path points offset from PathStart. Otherwise Update runs the
 * ordinary command layers, which ServerMove feeds with move commands. InitWithAttr must run before
 * InitProperty and InitVisible, since both read the attribute it casts. The body effect in mSOBody
 * is created in InitVisible and released by sleep, delayed hide, death or despawn.
 */
using UnityEngine;
using Framework;

namespace GameLogic
{
    public class SceneTrap : Creature
    {
        public SceneTrap()
        {
        }

        /// <summary>
        /// Filled by InitWithAttr as a cast of the stored entity attribute, and read by relocation,
        /// path setup and visibility.
        /// </summary>
        [AdvancedInspector.Inspect]
        [AdvancedInspector.Group("网络数据")]
        [AdvancedInspector.Descriptor(Name = "属性")]
        public NetWorkUnit.monster_attr attribute;
        public override Collider ThisCollider { get { return null; } }

        public override void Relocate()
        {
            // Server values are in hundredths: x = 1250 becomes 12.5 world units, and moveSpeed =
            // 300 becomes 3.0.
            float currX = attribute.x * 0.01f;
            float currY = attribute.y * 0.01f;
            _SetLocationXZ(currX, currY);
            MoveSpeed = attribute.moveSpeed * 0.01f;
        }

        /// <summary>
        /// The body is reparented to the trap's parent with its world pose kept and put to sleep,
        /// so it outlives this object. Clearing the reference stops a later despawn from destroying
        /// it. The arguments are ignored and the result is always true.
        /// </summary>
        public override bool CommandDead(int kick, bool dispear, long killer)
        {
            if (mSOBody != null)
            {
                mSOBody.transform.SetParent(ThisTransform.parent, true);
                mSOBody.RequestSleep(true);
                mSOBody = null;
            }
            return true;
        }

        protected override void DespawnSelf(float delay = 0.0f)
        {
            if (mSOBody != null)
            {
                mSOBody.DestroyEffect();
                mSOBody = null;
            }
            // Destroys the whole trap after the delay; the body effect has already been destroyed
            // above.
            Object.DestroyObject(this.gameObject, delay);
        }

        protected override void DespawnSelfImmediate()
        {
            if (mSOBody != null)
            {
                mSOBody.DestroyEffect();
            }
            Object.DestroyImmediate(this.gameObject);
        }

        protected override bool ServerMove(Vector3 pos)
        {
            // Each server move creates a new command, and the action manager is built one layer
            // above that command's layer so the command can run in it.
            GameState.Command.AnyCommandMove ms = GameState.Command.AnyCommandMove.Create();

            CreateMainActionManagerInRuntime(ms.CommandLayer + 1);

            ms.Init(this, 104, 1, pos, 0, -1);

            RunCommand(ms);
            return true;
        }

        public override bool CommandServerWalk(Vector3 pos, int animatorID = 1, bool IsDirectional = false)
        {
            // The animator and direction arguments are ignored; walking is the same as ServerMove.
            return ServerMove(pos);
        }

        protected override void StopMoveCommand(bool restoreIdle = false)
        {
            // Only the Move layer is stopped, and restoreIdle has no effect.
            StopCommand((int)ConfigData.eActionLayer.Move, null);
        }

        protected override void Update()
        {
            // Path following takes priority: while a usable path exists (at least two points,
            // positive length), command updates are skipped for that frame.
            if (Path != null && Path.points.Count > 1 && Path.distance > 0)
            {
                PathMoved += Time.deltaTime * mMoveSpeed;
                CaculateMoved();
            }
            else
            if (mCommandLayers != null)
                OnCommandUpdate();
        }


        public void CaculateMoved()
        {
            // p is the fraction of the path travelled, and node weights are cumulative fractions
            // that rise along the points. Example: distance 10 and PathMoved 4 give p = 0.4. With
            // weights 0, 0.25, 0.75 and 1, the loop stops at i = 2, where d = 0.5, d1 = 0.15 and
            // d2 = 0.3, so the trap sits 30% of the way from point 1 to point 2.
            float p = PathMoved / Path.distance;
            var points = Path.points;
            if (p >= 1.0f)
            {
                p = 1.0f;
                var p1 = points[points.Count - 1].position;
                // At or past the end, the trap snaps to the last point, and nulling Path hands
                // Update back to command processing.
                _SetLocationXZ(PathStart.x + p1.x, PathStart.y + p1.y);
                Path = null;
            }
            else
            {
                // The scan starts at PathIndex, so progress only moves forward. PathIndex begins
                // at 1 so that points[i - 1] is always valid.
                for (int i = PathIndex; i < points.Count; i++)
                {
                    var node = points[i];
                    if (p < node.weight)
                    {
                        var prev = points[i - 1];
                        float d = node.weight - prev.weight;
                        float d1 = p - prev.weight;
                        float d2 = d1 / d;
                        Vector2 pos = Vector2.Lerp(prev.position, node.position, d2);
                        _SetLocationXZ(PathStart.x + pos.x, PathStart.y + pos.y);
                        PathIndex = i;
                        break;
                    }
                }
            }
        }

        public void RunPath(int ctx, int cty, int stx, int sty, int id, int moved)
        {
            // The current server position becomes both the trap's location and the origin that all
            // path point offsets are added to.
            attribute.x = ctx;
            attribute.y = cty;
            Relocate();
            PathStart = new Vector2(ctx * 0.01f, cty * 0.01f);
            PathID = id;
            // moved arrives in hundredths like the coordinates, so 350 means 3.5 units already
            // travelled.
            PathMoved = moved * 0.01f;
            Path = CommonConfigModel.GetPath(PathID);
            PathIndex = 1;
        }

        /// <summary>
        /// 增加Buff
        /// </summary>
        public override int AddBuffer(NetWorkUnit.otherPlayerbufferStruct buff)
        {
            // Buffs are not supported on this entity, and -1 reports that nothing was added.
            Debug.LogWarningFormat("unable to add buff to obj");
            return -1;
        }

        /// <summary>
        /// 移除Buff
        /// </summary>
        public override void RemoveBuffer(long handle)
        {
            Debug.LogWarningFormat("unable to remove buff to obj");
        }

        protected override void OnDrawGizmosSelected()
        {
            base.OnDrawGizmosSelected();
            if (Path != null)
            {
                // Each point is dropped onto the ground height when a grid map exists; otherwise
                // it is drawn at y = 0.
                var g = AStarPathFinder.GridMap.Instance;
                var origin = new Vector3(PathStart.x + Path.points[0].position.x, 0, PathStart.y + Path.points[0].position.y);
                if (g!=null)
                {
                    g.DetectGround(origin.x, origin.z, ref origin.y);
                }
                DebugExtension.DrawCircle(origin, Color.red, 0.5f);

                for (int i = 1; i < Path.points.Count; i++)
                {
                    var node = Path.points[i - 1];
                    var next = Path.points[i];
                    var nodeGroundPos = new Vector3(PathStart.x + node.position.x, 0, PathStart.y + node.position.y);
                    if (g != null)
                    {
                        g.DetectGround(nodeGroundPos.x, nodeGroundPos.z, ref nodeGroundPos.y);
                    }
                    var nextGroundPos = new Vector3(PathStart.x + next.position.x, 0, PathStart.y + next.position.y);
                    if (g != null)
                    {
                        g.DetectGround(nextGroundPos.x, nextGroundPos.z, ref nextGroundPos.y);
                    }

                    Gizmos.color = Color.yellow;

                    Gizmos.DrawLine(nodeGroundPos, nextGroundPos);
                    DebugExtension.DrawCircle(nextGroundPos, Color.red, 0.5f);
                }
            }
        }

        public override void InitProperty()
        {
            base.InitProperty();
            // Under movetype 5, npc_func holds the path id and title holds the distance already
            // moved. A positive title starts the path; otherwise the trap is only placed.
            if (attribute.movetype == 5)
            {
                PathID = (int)attribute.npc_func;
                if (attribute.title > 0)
                {
                    RunPath(attribute.x, attribute.y, attribute.tx, attribute.ty, PathID, (int)attribute.title);
                }
                else
                {
                    Relocate();
                }
            }
            else
            {
                Relocate();
            }
        }

        bool _IsBodyVisible()
        {
            // With no owner the body is visible. An owner who is the local player, or a scene
            // trap, makes it visible. An owner who is another player makes it visible only when
            // that player shares the local player's nonzero team. Every other case is hidden,
            // including when no local player exists or the owner cannot be found.
            if (attribute.owner > 0)
            {
                if (GameState.PlayerAvatarControl.HasPlayer)
                {
                    var playerAvatar = GameState.PlayerAvatarControl.PlayerAvatar;
                    if (playerAvatar.Handle == attribute.owner)
                        return true;
                    Creature src = null;
                    if (EntityManager.Instance.FindEntity(attribute.owner, out src))
                    {
                        if (src.EntityType == ConfigData.eEntityType.Player)
                        {
                            uint team = playerAvatar.attribute.teamId;
                            if (team == 0)
                                return false;

                            var srcattr = src.EntityAttr as NetWorkUnit.actor_attr;
                            if (srcattr != null)
                            {
                                return srcattr.teamId == team;
                            }
                            else
                                return false;
                        }
                        else
                        if (src.EntityType == ConfigData.eEntityType.SceneTrap)
                        {
                            return true;
                        }
                        else
                            return false;
                    }
                }
                return false;
            }

            return true;
        }

        System.Collections.IEnumerator DelayHide(float time)
        {
            // After the wait the body is put to sleep rather than destroyed, and the reference is
            // dropped so later cleanup skips it.
            yield return new WaitForSeconds(time);
            if (mSOBody != null)
            {
                mSOBody.RequestSleep(true);
                mSOBody = null;
            }
        }

        public override void InitVisible()
        {
            var state = (ConfigData.SceneTrapAIState)attribute.entity_ai_state;

            bool Show = true;
            float HideDelay = 0.0f;
            // In the Placed state the body is always created, but if it should not be visible it
            // is hidden after SceneTrapHideDelay. In the Add state it is created only when
            // visible. Any other state shows it with no delay.
            switch (state)
            {
                case ConfigData.SceneTrapAIState.Placed:
                    if (_IsBodyVisible())
                    {
                        HideDelay = 0;
                    }
                    else
                    {
                        HideDelay = ConfigData.EntityDefines.SceneTrapHideDelay;
                    }
                    break;
                case ConfigData.SceneTrapAIState.Add:
                    Show = _IsBodyVisible();
                    break;
            }
            // World body
            if (Show)
            {
                if (attribute.body != 0)
                {
                    var mgr = GameEffects.GameEffectMgr.Instance;
                    mSOBody = mgr.PlayEffect(attribute.body, EffectLODLevel, gameObject.layer,
                        GameEffects.eParticleLifeEndEvent.eNone,
                        null, true, AssetBundleBuilder.eABLoadPriority.eMid);
                    if (mSOBody != null)
                    {
                        // Local coordinates are kept (worldPositionStays is false), so the effect
                        // sits at the trap's origin.
                        mSOBody.transform.SetParent(ThisTransform, false);
                    }
                    // When the effect disables rotation, TargetDir is pinned to the current
                    // direction so turning does not rotate it.
                    SupportDIR = !mgr.EffectInfoDict.Get(attribute.body, true).disableRotation;
                    if (!SupportDIR)
                    {
                        TargetDir = Dir;
                    }
                }

                // The direction is applied whenever the trap is shown, even if it has no body
                // effect.
                ChangeDir(attribute.dir, false);
                if (HideDelay > 0.0f)
                {
                    StartCoroutine(DelayHide(HideDelay));
                }
            }
        }

        public override void InitFinish()
        {
        }

        public override void InitWithAttr(NetWorkUnit.entity_attr attr)
        {
            SetEntityAttr(attr);

            attribute = this.mEntityAttr as NetWorkUnit.monster_attr;
        }

        #region 保护变量
        /// <summary>
        /// Owned by this trap from InitVisible until it is slept, destroyed or detached on death.
        /// Every release path nulls it to prevent a second release.
        /// </summary>
        public GameEffects.EffectObjectBase mSOBody;

        [AdvancedInspector.Group("Obj路径")]
        [AdvancedInspector.Descriptor(Name = "路径ID")]
        public int PathID;
        [AdvancedInspector.Group("Obj路径")]
        [AdvancedInspector.Descriptor(Name = "当前点ID")]
        public int PathIndex;
        /// <summary>
        /// Distance along the path in world units, compared against Path.distance to get the
        /// travelled fraction.
        /// </summary>
        [AdvancedInspector.Group("Obj路径")]
        [AdvancedInspector.Descriptor(Name = "已经移动的距离")]
        public float PathMoved;
        [AdvancedInspector.Group("Obj路径")]
        [AdvancedInspector.Descriptor(Name = "路径")]
        public PathInfomation Path;
        [AdvancedInspector.Group("Obj路径")]
        [AdvancedInspector.Descriptor(Name = "起始点")]
        public Vector2 PathStart = Vector2.zero; 
        #endregion

    }
}
