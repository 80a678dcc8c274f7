/*
 * Queues and displays floating combat numbers on a canvas. SpawnSpriteText stores each request in
 * a recycled FlowText and appends it to FlowTextQueue, capped by limitCount. Update drains one
 * request per frame into _SpawnSpriteText, which spawns a pooled CSGUIHUDController, sets its
 * remapped and signed text, parents it under the chosen root and starts its tween. Awake must run
 * first: it builds hud_roots, one prefab pool per distinct prefab, the per-type lookup and the
 * character maps, then publishes Instance. SetHUDParent, Pause and Resume drop pending requests
 * and despawn the texts on the active root.
 */
using System.Text;
using PoolSystem;
using UnityEngine;
using System.Collections.Generic;
using AdvancedInspector;

namespace VELNOZO
{
    /// <summary>
    /// Inspector entry that binds a damage type to a text prefab. key and value are parallel
    /// strings that Awake pairs character by character, so value needs at least as many characters
    /// as key.
    /// </summary>
    [System.Serializable]
    public class HUDControllerPrefab
    {
        public string key;

        public CSGUIHUDController prefab;

        // 所属的预设体对象池名称
        [System.NonSerialized]
        internal string prefabPoolName;

        /// <summary>
        /// Filled in Awake only when key is non-empty; otherwise it stays null and is passed as
        /// null to each spawned controller.
        /// </summary>
        [System.NonSerialized]
        internal Dictionary<char, char> remapping;

        //预设体对应的transform
        [System.NonSerialized]
        internal Transform transform;

        public Helpers.SkillDamageType type;

        public string value;
    }

    /// <summary>
    /// A deferred spawn request. Instances are returned to FlowTextPool after Update consumes them,
    /// so they get reused.
    /// </summary>
    public class FlowText
    {
        public Vector3 direction;
        public string number;
        public int parentIndex;
        public Vector3 position;

        /// <summary>
        /// Damage type as an int. It selects the prefab entry and also chooses the sign added in
        /// AddSymbol.
        /// </summary>
        public int which;
    }

    [AdvancedInspector]
    public class CSGUIHUDTextCanvas : MonoBehaviour
    {
        /// <summary>
        /// Index into hud_roots of the root most recently set with a non-null transform. Pause,
        /// Resume and SetHUDParent clear this root.
        /// </summary>
        protected int ActiveHUDIndex;

        /// <summary>
        /// FlowTextPool holds consumed requests for reuse. FlowTextQueue holds requests waiting for
        /// Update, oldest first.
        /// </summary>
        protected Queue<FlowText> FlowTextPool = new Queue<FlowText>();
        protected Queue<FlowText> FlowTextQueue = new Queue<FlowText>();

        // 主HUD节点
        protected Transform hud_main_root;

        // 自定义的HUD节点
        [Inspect]
        protected Transform[] hud_roots;

        /// <summary>
        /// Read only in Awake to size hud_roots. Slot 0 starts as the canvas itself, so any parent
        /// index passed in must be below this count.
        /// </summary>
        [Inspect] public int HUDRootCount = 3;

        private readonly StringBuilder numBuild = new StringBuilder();

        /// <summary>
        /// 缓冲池内该特效预设体对象的最多个数。
        /// </summary>
        public int CullAbove = 5;

        /// <summary>
        /// 闲置该预设体对象时，多少秒后对象池将释放该预设体对象。
        /// </summary>
        public int CullDelay = 5;

        /// <summary>
        /// When false, AddSymbol is skipped and numbers are shown unsigned.
        /// </summary>
        [Inspect]
        [Descriptor("是否显示符号")]
        public bool isShowMinus = true;

        /// <summary>
        /// 战斗文本上移的偏离
        /// </summary>
        public float OffsetY = 24.0f;

        /// <summary>
        /// A negative value removes the cap.
        /// </summary>
        [Inspect]
        [Descriptor("限制最大个数")]
        public int limitCount = 60;

        /// <summary>
        /// The shared "#HUDText" spawn pool fetched in Awake. Every text prefab spawns through it.
        /// </summary>
        [Inspect] private SpawnPool mSpawnPool;

        // <summary>
        // 战斗文本预设体列表
        // </summary>
        [SerializeField] [Inspect]
        public List<HUDControllerPrefab> SpriteTextPrefabsData;

        /// <summary>
        /// Maps (int)SkillDamageType to its prefab entry. It is filled in Awake.
        /// </summary>
        protected Dictionary<int, HUDControllerPrefab> SpriteTextPrefabsLookup
            = new Dictionary<int, HUDControllerPrefab>();

        /// <summary>
        /// Spawns a text with no number. Because number is null, SetText is never called on the
        /// controller.
        /// </summary>
        public void SpawnSprite(int which, Vector3 position, Vector3 dir, int parentIndex = 0)
        {
            SpawnSpriteText(which, position, null, dir, parentIndex);
        }

        /// <summary>
        /// Nothing is spawned here; the request is only queued for Update. The request is dropped
        /// when there is no map camera or the chosen root is null. A parentIndex outside hud_roots
        /// throws.
        /// </summary>
        public void SpawnSpriteText(int which, Vector3 position, string number, Vector3 direction, int parentIndex)
        {
            if (!global::GameFrame.hasMapCamera)
                return;

            var HUDRoot = hud_roots[parentIndex];

            if (HUDRoot == null)
                return;

            FlowText _egg = null;

            // Reuse a FlowText already consumed by Update, or allocate a new one when none is
            // free.
            if (FlowTextPool.Count == 0)
            {
                _egg = new FlowText();
            }
            else
            {
                _egg = FlowTextPool.Dequeue();
            }

            _egg.which = which;
            _egg.position = position;
            _egg.number = number;
            _egg.direction = direction;
            _egg.parentIndex = parentIndex;


            if (limitCount >= 0)
            {
                // Drops the oldest pending request, so the queue holds at most limitCount + 1
                // entries. With 60, the 62nd request evicts the first.
                if (FlowTextQueue.Count > limitCount)
                {
                    FlowTextQueue.Dequeue();
                }
            }

            FlowTextQueue.Enqueue(_egg);
        }

        /// <summary>
        /// Performs one spawn from a dequeued request. The root is checked again because it may
        /// have been replaced or emptied after the request was queued.
        /// </summary>
        private void _SpawnSpriteText(int which, Vector3 position, string number,
            Vector3 direction, int whichParent = 0)
        {
            var HUDRoot = hud_roots[whichParent];

            if (HUDRoot == null)
                return;

            HUDControllerPrefab prefabData;
            // Unknown types are logged and skipped. This covers a type with no entry and an entry
            // whose prefab was null in Awake.
            if (!SpriteTextPrefabsLookup.TryGetValue(which, out prefabData))
            {
                UnityEngine.Debug.LogErrorFormat("SpriteTextPrefabsLookup unable to find {0}", which);
                return;
            }

            // Transform特效节点是一个空对象，有一个sprite显示组件
            var _prefab = prefabData.transform;

            Transform _spriteText = mSpawnPool.Spawn(_prefab);
            var _gameObject = _spriteText.gameObject;

            // 以下语句可以在BattleHUDText的Awake中被调用到，只是确保先得到BattleHUDText。
            var _sprite = PooledAsset.Create<CSGUIHUDController>(mSpawnPool, _spriteText);
            // Copies the entry's character map onto the controller. It may be null when the entry
            // had no key.
            _sprite.CharRemapping = prefabData.remapping;

            // A null or empty number leaves the controller's text untouched.
            if (!string.IsNullOrEmpty(number))
            {
                if (isShowMinus)
                {
                    number = AddSymbol(number, which);
                }
                _sprite.SetText(number);
            }

            //图片参数设置
            _sprite.this_rectTransform.SetParent(HUDRoot, false);
            // Being the last sibling makes the newest text render above older texts under the same
            // root.
            _sprite.this_rectTransform.SetAsLastSibling();

            _sprite.SetBornPosition(position);

            _sprite.SetDirection(direction);

            _sprite.StartTween();
        }

        #region 状态

        /// <summary>
        /// Drops all pending requests and the reuse pool. The FlowText objects are not kept.
        /// </summary>
        public void ClearBuffer()
        {
            FlowTextQueue.Clear();
            FlowTextPool.Clear();
        }

        /// <summary>
        /// Drops pending requests through the static Instance for every root, not just this one. It
        /// then despawns each spawned controller under the given root.
        /// </summary>
        private void ClearHUD(int index)
        {
            Instance.ClearBuffer();


            var HUDRoot = hud_roots[index];

            if (HUDRoot != null)
            {
                CSGUIHUDController[] components;
                components = HUDRoot.GetComponentsInChildren<CSGUIHUDController>();

                foreach (var obj in components)
                {
                    // Only spawned controllers go back to the pool; any other controller found
                    // under the root is left in place.
                    if (obj.IsSpawned)
                        obj.Despawn();
                }

                FlowTextQueue.Clear();
            }
        }

        /// <summary>
        /// With a null transform, clears the active root and the target slot, then empties the
        /// slot, but ActiveHUDIndex stays unchanged. For example, SetHUDParent(2, t) followed by
        /// SetHUDParent(2, null) leaves index 2 active with a null root. A non-null transform
        /// clears the previous active root and makes index active.
        /// </summary>
        public void SetHUDParent(int index, Transform t)
        {
            if (t == null)
            {
                ClearHUD(ActiveHUDIndex);
                ClearHUD(index);
            }
            else
            {
                ClearHUD(ActiveHUDIndex);
                ActiveHUDIndex = index;
            }

            hud_roots[index] = t;
        }

        /// <summary>
        /// 保留主HUD。
        /// </summary>
        public void EnableMainHUD(bool flag)
        {
            // True restores slot 0 to the canvas and makes it active. False clears slot 0 and
            // empties it.
            if (flag)
            {
                SetHUDParent(0, hud_main_root);
            }
            else
            {
                SetHUDParent(0, null);
            }
        }

        // App从后台切换回来
        public void Resume()
        {
            // Clears leftover texts before the active root is shown again, so texts from before
            // the pause do not reappear.
            ClearHUD(ActiveHUDIndex);

            var _DynamicHUDRoot = hud_roots[ActiveHUDIndex];

            if (_DynamicHUDRoot != null)
            {
                _DynamicHUDRoot.gameObject.SetActive(true);
            }
        }

        // App切换到后台
        public void Pause()
        {
            // Despawns visible texts and drops pending requests before the active root is hidden.
            ClearHUD(ActiveHUDIndex);

            var _DynamicHUDRoot = hud_roots[ActiveHUDIndex];

            if (_DynamicHUDRoot != null)
            {
                _DynamicHUDRoot.gameObject.SetActive(false);
            }
        }

        #endregion

        /// <summary>
        /// Adds a sign chosen by damage type. For the first four types the minus goes after the
        /// first character, so "A123" becomes "A-123", and num must be non-empty. Normal damage
        /// gives "-123", pet damage "!-123" and heal "+123". Any other type returns num unchanged.
        /// </summary>
        public string AddSymbol(string num, int type)
        {
            switch ((Helpers.SkillDamageType) type)
            {
                case Helpers.SkillDamageType.eCritical:
                case Helpers.SkillDamageType.eConcentrate:
                case Helpers.SkillDamageType.eThump:
                case Helpers.SkillDamageType.eBleed:
                {
                    // Setting Length to 0 empties the shared builder before it is reused.
                    numBuild.Length = 0;
                    numBuild.Append(num);
                    numBuild.Insert(1, "-");
                    break;
                }
                case Helpers.SkillDamageType.eNormal:
                case Helpers.SkillDamageType.eNormalOnPlayer:
                {
                    numBuild.Length = 0;
                    numBuild.AppendFormat("-{0}", num);
                    break;
                }
                case Helpers.SkillDamageType.ePetNormal:
                {
                    numBuild.Length = 0;
                    numBuild.AppendFormat("!-{0}", num);
                    break;
                }
                case Helpers.SkillDamageType.eHeal:
                {
                    numBuild.Length = 0;
                    numBuild.AppendFormat("+{0}", num);
                    break;
                }
                default:
                    return num;
            }

            return numBuild.ToString();
        }

        #region 战斗文本预加载

        /// <summary>
        /// 填充池。
        /// </summary>
        /// <param name="which">文本类型</param>
        /// <param name="preloadCount">文本个数</param>
        /// <param name="whichParent">特效父节点</param>
        public void PreloadSpriteText(int preloadCount, int which, int whichParent = 0)
        {
            // Spawns preloadCount controllers under the root and then despawns them all, so the
            // pool keeps ready instances. Every spawn happens before any despawn, so each spawn
            // takes a new instance rather than one just returned.
            var tmpInstances = new CSGUIHUDController[preloadCount];

            for (var i = 0; i < preloadCount; i++)
            {
                Transform HUDRoot = hud_roots[whichParent];

                if (HUDRoot == null)
                    return;

                HUDControllerPrefab prefabData;
                if (!SpriteTextPrefabsLookup.TryGetValue(which, out prefabData))
                    return;

                Transform _spriteText = mSpawnPool.Spawn(prefabData.transform);
                var _gameObject = _spriteText.gameObject;

                // 这是为了确保先得到BattleHUDText
                var _sprite = PooledAsset.Create<CSGUIHUDController>(mSpawnPool, _spriteText);
                _sprite.CharRemapping = prefabData.remapping;
                _sprite.this_rectTransform.SetParent(HUDRoot, false);
                _sprite.this_rectTransform.SetAsLastSibling();

                tmpInstances[i] = _sprite;
            }

            for (long i = 0; i < preloadCount; i++)
            {
                if (tmpInstances[i] != null)
                {
                    tmpInstances[i].Despawn();
                }
            }
        }

        #endregion

        static CSGUIHUDTextCanvas()
        {
            Instance = null;
        }

        /// <summary>
        /// Set by the most recent Awake; null until one has run.
        /// </summary>
        public static CSGUIHUDTextCanvas Instance { get; private set; }

        private void Awake()
        {
            // Slot 0 starts as this canvas's RectTransform. The other slots stay null until
            // SetHUDParent fills them.
            hud_main_root = GetComponent<RectTransform>() as Transform;

            hud_roots = new Transform[HUDRootCount];
            hud_roots[0] = hud_main_root;

            SpawnPool pool = null;

            pool = PoolManager.GetSpawnPool("#HUDText");

            // Maps each prefab to the pool name created for it, so entries that share a prefab
            // share one prefab pool.
            var poolRoot2Name = new Dictionary<Transform, string>();

            for (int i = 0; i < SpriteTextPrefabsData.Count; ++i)
            {
                var portrayData = SpriteTextPrefabsData[i];
                // Entries without a prefab never reach the lookup.
                if (portrayData.prefab == null)
                {
                    continue;
                }

                Transform prefab = portrayData.prefab.transform;
                string poolName = null;

                // 只创建非共享的池
                if (!poolRoot2Name.TryGetValue(prefab, out poolName))
                {
                    // 创建池
                    PrefabPool prefabPool = SpawnPoolCreator.CreateNOOPPrefabPool(prefab);

                    // 池名称
                    poolName = i.ToString();

                    // 设置特效参数
                    prefabPool.cullAbove = CullAbove;
                    prefabPool.cullDelay = CullDelay;
                    prefabPool.cullDespawned = true;
                    prefabPool.activeWhenSpawn = false;
                    prefabPool.preloadAmount = 0;
                    // The pool is named after the index of the first entry that uses this prefab.
                    // If entries 0 and 3 share a prefab, both record pool name "0".
                    prefabPool.prefabPoolName = poolName;

                    // 创建池
                    pool.SetupPrefabPool(prefabPool);
                    pool.CreatePrefabPool(prefabPool);

                    // 记录
                    poolRoot2Name.Add(prefab, poolName);
                }

                portrayData.prefabPoolName = poolName;
                portrayData.transform = prefab;
                // Pairs key[j] with value[j]: key "ab" with value "xy" maps a to x and b to y. A
                // repeated key character keeps its last pairing.
                if (portrayData.key.Length > 0)
                {
                    var remapping = new Dictionary<char, char>();
                    for (int j = 0; j < portrayData.key.Length; ++j)
                    {
                        remapping[portrayData.key[j]] = portrayData.value[j];
                    }

                    portrayData.remapping = remapping;
                }

                // A later entry with the same type overwrites an earlier one.
                SpriteTextPrefabsLookup[(int) portrayData.type] = portrayData;
            }

            mSpawnPool = pool;

            Instance = this;

            // Paired with the removal in OnDestroy.
            GameCore.MsgDispatcher.AddEventListener(GameCore.GlobalEventType.App_Pause, OnAppPause);

            var canvas = GetComponent<Canvas>();
            VELNOZOManager.Instance.SetCanvasCameraToBottom(canvas);
        }

        /// <summary>
        /// At most one request is processed per frame, so a burst of N hits appears over N frames.
        /// The consumed FlowText goes back to FlowTextPool.
        /// </summary>
        private void Update()
        {
            if (FlowTextQueue.Count > 0)
            {
                FlowText flowText = FlowTextQueue.Dequeue();
                this._SpawnSpriteText(flowText.which, flowText.position, flowText.number, flowText.direction,
                    flowText.parentIndex);

                FlowTextPool.Enqueue(flowText);
            }
        }

        private void OnDestroy()
        {
            GameCore.MsgDispatcher.RemoveEventListener(GameCore.GlobalEventType.App_Pause, OnAppPause);
        }

        private void OnAppPause(params object[] args)
        {
        }
    }
}
