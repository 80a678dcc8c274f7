/*
 * Gives a Creature on the same GameObject rectangle, circle and fan shapes on the XZ plane and
 * tests them against the creatures in EntityManager. A caller first sets up a shape with one of
 * the Set methods. DoCollide then runs the matching Collide routine, which filters creatures
 * through IsNotCollidable and appends hits. DoCollide can then move the current target to the
 * front, sort by distance and trim to a maximum count. TestCollide checks one creature,
 * GetOutOfCollide proposes a walkable spot outside a shape, and ActorFormation projects formation
 * offsets, rotated by the creature's facing, onto walkable points.
 */
using GameLogic;
using System.Collections.Generic;
using UnityEngine;
using EasyCollider2D;
using AdvancedInspector;

namespace ActorSystem
{
    /// <summary>
    /// 在Unity Inspector中可以编辑的碰撞体
    /// </summary>
    public class ActorEasyCollider2D : MonoBehaviour
    {
        /// <summary>
        /// Cached in Start; the Collide routines use it as the source creature and DoCollide reads
        /// its current target, so queries must come after Start.
        /// </summary>
        Creature _mSceneObject;
        [SerializeField]
        public int _mFlag;

        public int Flag
        {
            get { return _mFlag; }
            set { _mFlag = value; }
        }

        [AdvancedInspector.DescriptorAttribute(Name = "矩形")]
        public EasyCollider2D.Rectangle rectangle;
        [AdvancedInspector.DescriptorAttribute(Name = "圆形")]
        public EasyCollider2D.Circle circle;
        [AdvancedInspector.DescriptorAttribute(Name = "扇形")]
        public EasyCollider2D.Fan fan;

        /// <summary>
        /// Records the shape last used by _DoCollide; only OnDrawGizmosSelected reads it.
        /// </summary>
        public ColliderType colliderType;

        /// <summary>
        /// One hit from a Collide routine: the creature plus the angle and distance values the
        /// shape's intersect call wrote out.
        /// </summary>
        public struct CollideInfo
        {
            public Creature entity;
            public float angle;
            public float distance;
            public CollideInfo(Creature o, float a, float d)
            {
                entity = o;
                angle = a;
                distance = d;
            }
        }

        public List<int> PathCost = new List<int>();

        /// <summary>
        /// The fan faces along transform.forward; each Set method creates its shape on first use
        /// and then reuses it.
        /// </summary>
        public void SetFanColliderForward(Vector3 pos, float radius, float angle)
        {
            if (fan == null)
            {
                fan = new EasyCollider2D.Fan();
            }
            fan.Setup(pos, transform.forward, radius, angle);
        }
        public void SetCircleCollider(Vector3 pos, float radius)
        {
            if (circle == null)
            {
                circle = new EasyCollider2D.Circle();
            }
            circle.Setup(pos, radius);
        }
        public void SetCircleColliderEx(Vector3 position, float radius)
        {
            if (circle == null)
            {
                circle = new EasyCollider2D.Circle();
            }
            circle.Setup(position, radius);
        }
        /// <summary>
        /// The rectangle is rotated by the transform's local Y Euler angle, and offset is passed
        /// through to Setup.
        /// </summary>
        public void SetRectangle(Vector3 pos, Vector2 offset, float width, float height)
        {
            if (rectangle == null)
            {
                rectangle = new EasyCollider2D.Rectangle();
            }
            rectangle.Setup(pos, offset, width, height, transform.localEulerAngles.y);
        }
        public void SetRectangleForward(Vector3 pos, float width, float height)
        {
            if (rectangle == null)
            {
                rectangle = new EasyCollider2D.Rectangle();
            }
            // The offset is half the height on the second axis, e.g. height 4 gives (0, 2).
            rectangle.Setup(pos, new Vector2(0.0f, height * 0.5f), width, height, transform.localEulerAngles.y);
        }

        /// <summary>
        /// Stores typo and what as component state, which later TestCollide calls and gizmo drawing
        /// reuse. Hits are appended, so anything already in Hitted stays; an unmatched ColliderType
        /// adds nothing.
        /// </summary>
        internal void _DoCollide(ColliderType what, int typo, ref List<CollideInfo> Hitted, bool ignoreDead, bool ignoreSelf)
        {
            _mFlag = typo;
            colliderType = what;

            switch (what)
            {
                case ColliderType.eFan:
                    {
                        CollideFan(ref Hitted, ignoreDead, ignoreSelf);
                    }
                    break;
                case ColliderType.eCircle:
                    {
                        CollideCircle(ref Hitted, ignoreDead, ignoreSelf);
                    }
                    break;
                case ColliderType.eRect:
                    {
                        CollideRect(ref Hitted, ignoreDead, ignoreSelf);
                    }
                    break;
            }
        }

        /// <summary>
        /// Orders hits by ascending distance for List.Sort.
        /// </summary>
        internal static int SortCollideInfoCompareDist(CollideInfo obj1, CollideInfo obj2)
        {
            if (obj1.distance > obj2.distance)
            {
                return 1;
            }
            else if (obj1.distance < obj2.distance)
            {
                return -1;
            }

            return 0;
        }

        internal static int SortCollideInfoCompareAngle(CollideInfo obj1, CollideInfo obj2)
        {
            return (int)(obj1.angle - obj2.angle);
        }
        /// <summary>
        /// A targetMax of 0 or less means no limit. The reorder step runs only when sortType is
        /// non-zero with at least two hits, or when the limit is exceeded. Any non-zero sortType
        /// sorts by distance.
        /// </summary>
        public void DoCollide(ColliderType what, int typo, int sortType, ref List<CollideInfo> Hitted, bool ignoreDead, bool ignoreSelf, int targetMax = -1)
        {
            _DoCollide(what, typo, ref Hitted, ignoreDead, ignoreSelf);
            // True only when the list actually exceeds the limit, e.g. targetMax 3 with 5 hits.
            bool bHasLimit = targetMax > 0 && Hitted.Count > targetMax;

            if ((sortType != 0 && Hitted.Count > 1) || bHasLimit)
            {
                //优先当前锁定防御目标
                for (int i = 0; i < Hitted.Count; ++i)
                {
                    // The current target is re-added with distance 0, so the distance sort puts it
                    // first and the trim below keeps it.
                    if (Hitted[i].entity.Handle == _mSceneObject.CurrentTargetHandle)
                    {
                        CollideInfo info = new CollideInfo(Hitted[i].entity, Hitted[i].angle, 0);
                        Hitted.RemoveAt(i);
                        Hitted.Add(info);
                    }
                }

                //距离排序
                Hitted.Sort(SortCollideInfoCompareDist);

                //数量限制
                if (bHasLimit)
                {
                    // Keeps the nearest targetMax entries: with 5 hits and targetMax 3, num is 2
                    // and index is 3, so items 3 and 4 are removed.
                    int num = Hitted.Count - targetMax;
                    if (num > 0)
                    {
                        int index = Hitted.Count - num;
                        Hitted.RemoveRange(index, num);
                    }
                }
            }

        }

        /// <summary>
        /// Unlike DoCollide, this uses the current _mFlag and skips the dead, self, selectability
        /// and height checks; an unknown type gives false.
        /// </summary>
        public bool TestCollide(ColliderType what, Creature obj)
        {
            switch (what)
            {
                case ColliderType.eCircle:
                    return TestCollideCircle(obj);
                case ColliderType.eFan:
                    return TestCollideFan(obj);
                case ColliderType.eRect:
                    return TestCollideRect(obj);
                default:
                    break;
            }

            return false;
        }

        /// <summary>
        /// The creature is treated as a circle of its skill-collision radius; circle must already
        /// have been set up.
        /// </summary>
        public bool TestCollideCircle(Creature obj)
        {
            float angle = 0.0f;
            if ((obj.Collider2DFlag & _mFlag) != 0)
            {
                return circle.IntersectCircle(obj.transform.position, obj.RadiusForSkillCollision, ref angle);
            }
            return false;
        }

        public bool TestCollideFan(Creature obj)
        {
            float angle = 0.0f;
            float distance = 0.0f;
            if ((obj.Collider2DFlag & _mFlag) != 0)
            {
                return fan.IntersectCircle(obj.transform.position, obj.RadiusForSkillCollision, ref distance, ref angle);
            }

            return false;
        }

        public bool TestCollideRect(Creature obj)
        {
            float angle = 0.0f;
            if ((obj.Collider2DFlag & _mFlag) != 0)
            {
                return rectangle.IntersectCircle(obj.transform.position, obj.RadiusForSkillCollision, ref angle);
            }
            return false;
        }

        /// <summary>
        /// 力求走出碰撞，但可能不行
        /// </summary>
        public bool GetOutOfCollide(ColliderType what, Creature obj, ref Evade param)
        {
            switch (what)
            {
                case ColliderType.eFan:
                    return GetOutOfFan(obj, ref param);
                case ColliderType.eCircle:
                    return GetOutOfCircle(obj, ref param);
                case ColliderType.eRect:
                    return GetOutOfRect(obj, ref param);
                default:
                    break;
            }

            return false;
        }

        /// <summary>
        /// Pushes the creature straight away from the circle centre to the radius plus 2.5 creature
        /// radii. Example: circle radius 3, creature radius 0.4 and distance 1 give range 4 and
        /// moveDist 3, which lands it at distance 4. The other candidate goes the opposite way.
        /// Each candidate must pass MapHelper.CanMove with 0.25 before it is written to args.Pos.
        /// </summary>
        public bool GetOutOfCircle(Creature obj, ref Evade args)
        {
            Vector2 dir = new Vector2(obj.transform.position.x - circle.Center.x, obj.transform.position.z - circle.Center.y);
            float distance = dir.magnitude;     //离圆心的距离
            // At the exact centre there is no direction to normalise, so a random one is used, and
            // distance 0 makes the move cover the whole range.
            if (dir.x == 0.0f && dir.y == 0.0f)
            {
                dir.x = Random.Range(-1.0f, 1.0f);
                dir.y = Random.Range(-1.0f, 1.0f);
                distance = 0;
            }

            dir = dir.normalized;
            Vector2 newDir = dir;
            float range = circle.Radius + obj.RadiusForSkillCollision * 2.5f;
            float moveDist = range - distance ;
            float leftDist = distance;

            Vector3 origPos = obj.transform.position;
            Vector2 guess = newDir * moveDist;
            Vector3 possiblePos = origPos + new Vector3(guess.x, 0, guess.y);

            #region outof
            {
                //正方向
                if (Helpers.MapHelper.CanMove(possiblePos, 0.25f))
                {
                    args.Pos = possiblePos;
                    return true;
                }
            }

            {
                //反方向
                guess = newDir * -1.0f * range;
                possiblePos = origPos + new Vector3(guess.x, 0, guess.y);
                if (Helpers.MapHelper.CanMove(possiblePos, 0.25f))
                {
                    args.Pos = possiblePos;
                    return true;
                }
            }

            #endregion

            return true;

        }

        /// <summary>
        /// Has two cases. For a fan narrower than 180 degrees with the creature in the inner half
        /// of its radius, it sidesteps along the fan's Right axis. Otherwise it tries four
        /// full-range moves in turn: outward, along Right, against Right and through the centre. It
        /// returns false when no candidate passes CanMove.
        /// </summary>
        public bool GetOutOfFan(Creature obj, ref Evade args)
        {
            Vector2 dir = new Vector2(obj.transform.position.x - fan.Center.x, obj.transform.position.z - fan.Center.y);
            float distance = dir.magnitude;     //离圆心的距离
            // Example: fan radius 6 and creature distance 2 give a ratio of about 0.33, so the
            // sidestep case runs.
            if (fan.Angle < 180 && distance / fan.Radius < 0.5f)
            {
                Vector2 manX = dir.normalized;
                Vector2 right = fan.Right();
                float dot = Vector2.Dot(right, manX);
                // A negative dot means the creature lies on the side opposite Right(), so the axis
                // is flipped to push it further toward its own side.
                if (dot < 0)
                {
                    right *= -1;
                }

                Vector2 newDir = right;
                float range = distance + obj.RadiusForSkillCollision * 2.5f;
                // This reduces to 2.5 creature radii, e.g. 1 unit for radius 0.4, measured from
                // the current position.
                float moveDist = range - distance;
                float leftDist = distance;

                Vector3 origPos = obj.transform.position;
                Vector2 guess = newDir * moveDist;
                Vector3 possiblePos = origPos + new Vector3(guess.x, 0, guess.y);

                #region outof
                {
                    //正方向
                    if (Helpers.MapHelper.CanMove(possiblePos, 0.25f))
                    {
                        args.Pos = possiblePos;
                        return true;
                    }
                }

                {
                    //反方向
                    guess = newDir * -1.0f * range;
                    possiblePos = origPos + new Vector3(guess.x, 0, guess.y);
                    if (Helpers.MapHelper.CanMove(possiblePos, 0.25f))
                    {
                        args.Pos = possiblePos;
                        return true;
                    }
                }
                #endregion

                return false;
            }


            if (dir.x == 0.0f && dir.y == 0.0f)
            {
                dir.x = Random.Range(-1.0f, 1.0f);
                dir.y = Random.Range(-1.0f, 1.0f);
                distance = 0;
            }

            dir = dir.normalized;
            Vector2 newDir2 = dir;
            // Example: fan radius 6, creature radius 0.4 and distance 2 give range2 7 and a first
            // outward move of 5.
            float range2 = fan.Radius + obj.RadiusForSkillCollision * 2.5f;
            float moveDist2 = range2 - distance;
            float leftDist2 = distance;

            Vector3 origPos2 = obj.transform.position;
            Vector2 guess2 = newDir2 * moveDist2;
            Vector3 possiblePos2 = origPos2 + new Vector3(guess2.x, 0, guess2.y);

            #region outof2
            {
                //传方向
                if (Helpers.MapHelper.CanMove(possiblePos2, 0.25f))
                {
                    args.Pos = possiblePos2;
                    return true;
                }
            }

            {
                //正方向
                Vector2 right = fan.Right();
                guess2 = right * range2;
                possiblePos2 = origPos2 + new Vector3(guess2.x, 0, guess2.y);

                if (Helpers.MapHelper.CanMove(possiblePos2, 0.25f))
                {
                    args.Pos = possiblePos2;
                    return true;
                }
            }

            {
                //反方向
                Vector2 right = fan.Right();
                guess2 = right * -1.0f * range2;
                possiblePos2 = origPos2 + new Vector3(guess2.x, 0, guess2.y);
                if (Helpers.MapHelper.CanMove(possiblePos2, 0.25f))
                {
                    args.Pos = possiblePos2;
                    return true;
                }
            }

            {
                //反方向
                guess2 = newDir2 * -1.0f * range2;
                possiblePos2 = origPos2 + new Vector3(guess2.x, 0, guess2.y);
                if (Helpers.MapHelper.CanMove(possiblePos2, 0.25f))
                {
                    args.Pos = possiblePos2;
                    return true;
                }
            }

            #endregion

            return false;
        }
        /// <summary>
        /// Pushes the creature along the rectangle's Right axis toward the side it is on. A
        /// negative dot flips the axis and moves by half the width plus 2.5 creature radii.
        /// Otherwise the move is that range minus 0.75 times the creature's straight-line distance
        /// to the centre. Example: width 4, radius 0.4 and 1 unit from the centre give range 3 and
        /// moveDist 2.25. The opposite candidate moves by the full range.
        /// </summary>
        public bool GetOutOfRect(Creature obj, ref Evade args)
        {
            Vector2 dir = rectangle.Right();
            Vector2 guess = new Vector2(obj.transform.position.x - rectangle.Center.x, obj.transform.position.z - rectangle.Center.y);
            // A random offset replaces the zero vector so the dot product below has a sign.
            if (guess.x == 0.0f && guess.y == 0.0f)
            {
                guess.x = Random.Range(-1.0f, 1.0f);
                guess.y = Random.Range(-1.0f, 1.0f);
            }

            float distance = guess.magnitude;
            Vector2 man = guess.normalized;
            float dot = Vector2.Dot(dir, man);

            float range;
            float moveDist;
            float leftDist;
            if (dot < 0)
            {
                dir *= -1;
                range = rectangle.Width * 0.5f + obj.RadiusForSkillCollision * 2.5f;
                moveDist = range ;
                leftDist = range;
            }
            else
            {
                range = rectangle.Width * 0.5f + obj.RadiusForSkillCollision * 2.5f;
                moveDist = range - distance * 0.75f;
                leftDist = distance;
            }

            Vector3 origPos = obj.transform.position;
            Vector2 add = dir * moveDist;
            Vector3 possiblePos = origPos + new Vector3(add.x, 0, add.y);
            

            #region outof
            {
                //正方向
                if (Helpers.MapHelper.CanMove(possiblePos, 0.25f))
                {
                    args.Pos = possiblePos;
                    return true;
                }
            }

            {
                //反方向
                add = dir * -1.0f * range;
                possiblePos = origPos + new Vector3(add.x, 0, add.y);
                if (Helpers.MapHelper.CanMove(possiblePos, 0.25f))
                {
                    args.Pos = possiblePos;
                    return true;
                }
            }
            
            #endregion
            return true;
        }

        void Awake()
        {

        }

        /// <summary>
        /// Requires a Creature component on the same GameObject.
        /// </summary>
        void Start()
        {
            _mSceneObject = GetComponent<Creature>();
        }

        void Update()
        {
        }

        /// <summary>
        /// Returns true to skip a creature. When the source is the player avatar and the target is
        /// a monster whose type the option check flags, the monster is skipped once the player's
        /// eAttr_TryLevelCnt reaches Max_Tired_Value. Otherwise a creature is skipped for no shared
        /// flag bits, being dead when ignoreDead is set, being the source when ignoreSelf is set,
        /// or not being selectable. It is also skipped when its height differs by more than
        /// SkillCollideHeight, e.g. limit 2 with the source at y 0 and the creature at y 2.5.
        /// </summary>
        bool IsNotCollidable(Creature mainEnt, Creature ent, bool ignoreDead, bool ignoreSelf, float mainEntHeight, float SkillCollideHeight)
        {
            if (mainEnt.EntityType == ConfigData.eEntityType.ePlayerAvatar)
            {
                if (ent.EntityType == ConfigData.eEntityType.eMonster)
                {
                    if (Framework.OptionInterface.IsMonsterTypesAboutTried(((Monster)ent).config.monsterType))
                    {
                        //如果主玩家体力值为0，则不能被美猴王技能攻击到
                        PlayerAvatar _mainEnt = (PlayerAvatar)mainEnt;
                        if (_mainEnt.GetAttrInt(MonsterProto.eAttr.eAttr_TryLevelCnt) >= Framework.OptionInterface.Max_Tired_Value)
                        {
                            return true;
                        }
                    }
                }
            }
            return ((ent.Collider2DFlag & _mFlag) == 0 || (ignoreDead && ent.IsDead) || (ignoreSelf && mainEnt == ent)) 
                || !ent.IsSelectable || Mathf.Abs(ent.transform.position.y - mainEntHeight) > SkillCollideHeight;
             
        }

        /// <summary>
        /// Returns without adding anything if the fan is unset or EntityManager is missing.
        /// Creatures with a positive skill radius are tested as circles and the rest as points.
        /// </summary>
        void CollideFan(ref List<CollideInfo> Hitted, bool ignoreDead, bool ignoreSelf)
        {
            if (fan == null)
            {
                return;
            }

            if (EntityManager.Instance == null)
            {
                return;
            }

            Dictionary<long, Creature> ents = EntityManager.Instance.Entities;

            Creature mainEnt = _mSceneObject;

            //如果y轴相差超过SkillCollideHeight则判定不在同一个平面
            float mainEntHeight = mainEnt.transform.position.y;
            float SkillCollideHeight = ConfigData.EntityDefines.SkillCollideHeight;
            foreach (KeyValuePair<long, Creature> v in ents)
            {
                Creature ent = v.Value;
                if (IsNotCollidable(mainEnt, ent, ignoreDead, ignoreSelf, mainEntHeight, SkillCollideHeight))
                    continue;

                float distance = 0.0f;
                float angle = 0.0f;
                if (ent.RadiusForSkillCollision > 0)
                {
                    if (fan.IntersectCircle(ent.transform.position, ent.RadiusForSkillCollision, ref angle, ref distance))
                    {
                        Hitted.Add(new CollideInfo(ent, angle, distance));
                    }
                }
                else
                {
                    if (fan.Intersect(ent.transform.position, ref angle, ref distance))
                    {
                        Hitted.Add(new CollideInfo(ent, angle, distance));
                    }
                }

            }
        }
        /// <summary>
        /// Rectangle hits always carry angle 0; the distance comes from the rectangle's intersect
        /// output.
        /// </summary>
        void CollideRect(ref List<CollideInfo> Hitted, bool ignoreDead, bool ignoreSelf)
        {
            if (rectangle == null)
            {
                return;
            }

            if (EntityManager.Instance == null)
            {
                return;
            }

            Dictionary<long, Creature> ents = EntityManager.Instance.Entities;

            Creature mainEnt = _mSceneObject;

            //如果y轴相差超过SkillCollideHeight则判定不在同一个平面
            float mainEntHeight = mainEnt.transform.position.y;
            float SkillCollideHeight = ConfigData.EntityDefines.SkillCollideHeight;
            foreach (KeyValuePair<long, Creature> v in ents)
            {
                Creature ent = v.Value;
                if (IsNotCollidable(mainEnt, ent, ignoreDead, ignoreSelf, mainEntHeight, SkillCollideHeight))
                    continue;

                float distance = 0.0f;
                if (ent.RadiusForSkillCollision > 0)
                {
                    if (rectangle.IntersectCircle(ent.transform.position, ent.RadiusForSkillCollision, ref distance))
                    {
                        Hitted.Add(new CollideInfo(ent, 0, distance));
                    }
                }
                else
                {
                    if (rectangle.Intersect(ent.transform.position, ref distance))
                    {
                        Hitted.Add(new CollideInfo(ent, 0, distance));
                    }
                }

            }
        }

        /// <summary>
        /// The one value the circle intersect writes is stored in the hit's distance field, which
        /// DoCollide sorts by; angle stays 0.
        /// </summary>
        void CollideCircle(ref List<CollideInfo> Hitted, bool ignoreDead, bool ignoreSelf)
        {
            if (circle == null)
            {
                return;
            }

            if (EntityManager.Instance == null)
            {
                return;
            }

            Dictionary<long, Creature> ents = EntityManager.Instance.Entities;

            Creature mainEnt = _mSceneObject;

            //如果y轴相差超过SkillCollideHeight则判定不在同一个平面
            float mainEntHeight = mainEnt.transform.position.y;
            float SkillCollideHeight = ConfigData.EntityDefines.SkillCollideHeight;
            foreach (KeyValuePair<long, Creature> v in ents)
            {
                Creature ent = v.Value;
                if (IsNotCollidable(mainEnt, ent, ignoreDead, ignoreSelf, mainEntHeight, SkillCollideHeight))
                    continue;

                float angle = 0.0f;

                if (ent.RadiusForSkillCollision > 0)
                {
                    if (circle.IntersectCircle(ent.transform.position, ent.RadiusForSkillCollision, ref angle))
                    {
                        Hitted.Add(new CollideInfo(ent, 0, angle));
                    }
                }
                else
                {
                    if (circle.Intersect(ent.transform.position.x, ent.transform.position.z, ref angle))
                    {
                        Hitted.Add(new CollideInfo(ent, 0, angle));
                    }
                }
            }
        }

        public void DoCollideMapCircle()
        {
           
        }

        void OnDrawGizmos()
        {
        }
        /// <summary>
        /// Draws only the shape named by the last colliderType, and only once that shape exists.
        /// </summary>
        public void OnDrawGizmosSelected()
        {
            if (colliderType == ColliderType.eFan)
            {
                if (fan != null)
                {
                    fan.DrawGizmos();
                }
            }
            else if (colliderType == ColliderType.eCircle)
            {
                if (circle != null)
                {
                    circle.DrawGizmos();
                }
            }
            else if (colliderType == ColliderType.eRect)
            {
                if (rectangle != null)
                {
                    rectangle.DrawGizmos();
                }
            }

        }
        void _OnDrawGizmosSelected()
        {
        }
    }

    /// <summary>
    /// One formation slot: a local offset in formatioBase, or a world position in formationRuntime.
    /// CapturePosition sets mOwner to 0 for a reachable slot and -1 for a blocked one.
    /// </summary>
    public class FormationUnit
    {
        public Vector3 mPosition;
        public int mType;
        public int mIndex;
        public int mOwner;

        public FormationUnit(Vector3 p, int t)
        {
            mPosition = p;
            mType = t;
        }
    }
    /// <summary>
    /// 阵型，单位的类型
    /// </summary>
    public class ActorFormation : MonoBehaviour
    {
        public List<FormationUnit>[] formationPoints;

        /// <summary>
        /// formatioBase and formationRuntime are parallel lists; AddPoint keeps them the same
        /// length, and CapturePosition relies on this when it indexes both with one counter.
        /// </summary>
        public List<FormationUnit> formatioBase = new List<FormationUnit>();
        public List<FormationUnit> formationRuntime = new List<FormationUnit>();

        Creature _mCreature;

        void Awake()
        {
            _mCreature = GetComponent<Creature>();
        }


        /// <summary>
        /// Rotates each offset by the creature's TargetDir yaw in degrees and adds the target. With
        /// TargetDir 90, offset (1, 0, 0) becomes (0, 0, -1), so target (10, 0, 10) gives (10, 0,
        /// 9). SampleCanMove may adjust targetPos through ref. A blocked slot keeps its previous
        /// position and is marked -1.
        /// </summary>
        public void CapturePosition(Vector3 target)
        {
            Vector3 position = target;

            Quaternion rot = Quaternion.Euler(new Vector3(0, _mCreature.TargetDir, 0));

            AStarPathFinder.GridMap map = AStarPathFinder.GridMap.Instance;


            //尝试 按朝向旋转阵法 求是否可以移动到指定点
            for (int i = 0; i < formatioBase.Count; ++i)
            {
                FormationUnit baseUnit = formatioBase[i];
                Vector3 targetPos = rot * baseUnit.mPosition + position;
                FormationUnit runtime = formationRuntime[i];
                if (Helpers.MapHelper.SampleCanMove(ref targetPos, 1f))
                {
                    runtime.mPosition = targetPos;
                    runtime.mOwner = 0;
                }
                else
                {
                    runtime.mOwner = -1;
                }
            }
        }

        public void Clear()
        {
            formatioBase.Clear();
            formationRuntime.Clear();

            formationPoints = null;
        }

        public void AddPoint(float x, float y, int type)
        {
            // The 2D point is stored as (x, 0, y), so y becomes the Z offset on the ground plane.
            formatioBase.Add(new FormationUnit(new Vector3(x, 0, y), type));
            formationRuntime.Add(new FormationUnit(Vector3.zero, type));

        }

        public void DoneAddPoint()
        {
        }

        /// <summary>
        /// Draws each runtime slot at the ground height GridMap reports, so GridMap.Instance must
        /// exist whenever gizmos are drawn.
        /// </summary>
        void OnDrawGizmos()
        {
            if (formationRuntime == null)
            {
                return;
            }


            for (int i = 0; i < formationRuntime.Count; ++i)
            {
                FormationUnit unit = formationRuntime[i];
                float height = 0;
                Vector3 pos = unit.mPosition;
                int type = unit.mType;
                AStarPathFinder.GridMap.Instance.DetectGround(pos.x, pos.z, ref height);

                // Type 0 and any type without a case are drawn red, 1 yellow, 2 green.
                Color c = Color.red;
                switch (type)
                {
                    case 0:
                        c = Color.red;
                        break;
                    case 1:
                        c = Color.yellow;
                        break;
                    case 2:
                        c = Color.green;
                        break;
                }
                DebugExtension.DrawCircle(new Vector3(pos.x, height, pos.z), c, 0.25f);
            }
        }
    }
}
