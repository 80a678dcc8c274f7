/*
 * Turns serialized action data into trees of runnable behaviors and defines the base class those
 * behaviors share. ActionDataSource reads a one-byte count of default shared values and then the
 * root ActionData from a binary stream. Create walks the ActionData tree depth first, allocating
 * each node from the ActionPool by its typeid and appending its children. DOAwake binds each
 * Action to a runner and a creature; the first DOUpdate runs OnStart once, every DOUpdate runs
 * OnUpdate, and KillSelf returns the action to the pool. ActionDefine must be initialized before
 * its lookups, which map shared-variable names, indices and value types built from the
 * ActionSharedVariables enum.
 */
using GameLogic;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityCommon;
using ConfigData;

/////////////////////////////////////////////////////////////////////////////////////////
///
///
/// CreatureAction system
/// create, destroy Actions
/// access common functions
///
///
/////////////////////////////////////////////////////////////////////////////////////////
namespace ActionSystem
{
    public class ActionDataSource
    {
        #region Data Read

        protected ActionData mRootData;
        public string assetInstanceID;

        /// <summary>
        /// Available after loaded from bytes file
        /// </summary>
        public string name;


        /// <summary>
        /// Default shared values keyed by shared-variable index. Read fills them and Write writes
        /// them back in dictionary enumeration order.
        /// </summary>
        internal Dictionary<int, object> mDefaultSharedValues = new Dictionary<int, object>();


        public ActionDataSource(ActionData data)
        {
            mRootData = data;
        }

        /// <summary>
        /// Stream layout: one byte N, then N pairs of an Int32 key and a value in ActionData's
        /// value format, then the root action tree. A repeated key makes Dictionary.Add throw, and
        /// the root read here replaces whatever the constructor was given.
        /// </summary>
        public void Read(BinaryReader br)
        {
            int defaultSVNum = br.ReadByte();
            for (int i = 0; i < defaultSVNum; ++i)
            {
                int key = br.ReadInt32();
                object value = ActionData.ReadValue(br);
                mDefaultSharedValues.Add(key, value);
            }

            mRootData = new ActionData();
            mRootData.ReadAction(br);
        }

        public void Write(BinaryWriter bw)
        {
            // The count is stored in a single byte to mirror Read, so the map must hold at most
            // 255 entries for a write followed by a read to round-trip.
            bw.Write((byte)mDefaultSharedValues.Count);
            foreach (var val in mDefaultSharedValues)
            {
                bw.Write(val.Key);
                ActionData.WriteValue(bw, val.Value);
            }

            mRootData.WriteAction(bw);
        }

        public bool TryGetSharedVariable(int index, out object val)
        {
            return mDefaultSharedValues.TryGetValue(index, out val);
        }

        #endregion

        public static ActionDataSource CreateFromFile(string pathname)
        {
            // The path is relative to the process working directory; for example, pathname "a"
            // reads Assets\Prefabs\actions\a.bytes.
            var bytes = File.ReadAllBytes("Assets\\Prefabs\\actions\\" + pathname + ".bytes");

            ActionDataSource data = null;
            using (var br = new BinaryReader(new MemoryStream(bytes)))
            {
                data = new ActionDataSource(null);
                data.Read(br);

                // A 64-bit value and a string follow the action tree; this loader reads past them
                // without storing either.
                var writeTime = br.ReadInt64();
                var assetInstanceID = br.ReadString();
            }
            return data;
        }

        public static ActionDataSource CreateTextAsset(TextAsset asset)
        {
            ActionDataSource data = null;
            using (var br = new BinaryReader(new MemoryStream(asset.bytes)))
            {
                data = new ActionDataSource(null);
                data.Read(br);

                // After the tree the asset carries a 64-bit value, which is read and dropped, and
                // the asset instance ID string, which is kept along with the asset's name.
                var writeTime = br.ReadInt64();
                data.assetInstanceID = br.ReadString();
            }
            data.name = asset.name;
            return data;
        }

        #region Create Action Tree

        /// <summary>
        /// Builds one node and then its subtree recursively. The pooled behavior reads its own
        /// fields from data after BeginRead, and then each child ActionData is turned into an
        /// Action and appended in array order. A node with children must be a type that overrides
        /// Append, since the base version throws NotSupportedException.
        /// </summary>
        private Action CreateAction(ActionData data) {
            var pool = Singleton<ActionPool>.Instance();
            var behavior = pool.Alloc(data.typeid);

            data.BeginRead();
            behavior.ReadActionData(data);

            var actions = data.children;
            if (data.children != null)
            {
                for (int i = 0; i < actions.Length; i++)
                {
                    behavior.Append(CreateAction(actions[i]));
                }
                    
            }
                
            return behavior;
        }

        /// <summary>
        /// Each call builds a new tree of pooled actions from the same root data, so several trees
        /// can come from one source.
        /// </summary>
        public Action Create()
        {
            return CreateAction(mRootData);
        }
        #endregion
    }


    public abstract class Action
    {
        /// <summary>
        /// Incremented in each constructor and decremented only when the garbage collector
        /// finalizes an instance.
        /// </summary>
        public static int sActionCount = 0;
        public static int sActiveActionCount = 0;
        /// <summary>
        /// Last guid handed out; each new instance takes the next value, so the first Action
        /// created gets 1.
        /// </summary>
        public static int sGUID = 0;

        [HideInInspector]
        public string name = string.Empty;
        [HideInInspector]
        public int guid = 0;

        /// <summary>
        /// Set on the first DOUpdate; DOAwake clears it so that a reused pooled instance starts
        /// again.
        /// </summary>
        internal bool mHasStarted;

        /// <summary>
        /// Maps each local variable slot either to a runner shared-variable index or, when the
        /// value is negative, to local storage in mNonSharedVariables.
        /// </summary>
        protected List<int> mSharedVariableIndex;
        /// <summary>
        /// Local-slot values keyed by the same local index, taken from the ActionData in
        /// ReadActionData.
        /// </summary>
        protected Dictionary<int, object> mNonSharedVariables;
        protected ActionRunner mActionRunner;
        protected Creature mCreature;

        protected Action()
        {
            ++sActionCount;
            guid = ++sGUID;
        }

        public ActionRunner CurrentActionRunner
        {
            get
            {
                return mActionRunner;
            }
        }

        ~Action()
        {
            --sActionCount;
        }



        /// <summary>
        /// runs OnUpdate, invoking OnStart once first
        /// </summary>
        /// <returns></returns>
        public virtual ActionStatus DOUpdate()
        {
            // The flag makes OnStart run once per awake, on the first tick and before that tick's
            // OnUpdate.
            if (!mHasStarted)
            {
                mHasStarted = true;
                OnActionStart(this); // invoke OnStart
            }

            var status = OnUpdate();

            
            return status;
        }

        public virtual ActionType typeid
        {
            get { return ActionType.eNone; }
        }

        /// <summary>
        /// invoked by DOAwake
        /// </summary>
        public virtual void OnAwake()
        {
        }

        /// <summary>
        /// initialized in runtime
        /// </summary>
        public abstract void OnStart();

        /// <summary>
        /// tick in runtime
        /// </summary>
        public abstract ActionStatus OnUpdate();

        /// <summary>
        /// end in runtime
        /// </summary>
        public abstract void OnEnd();

        /// <summary>
        /// invoked when a child action is appended
        /// </summary>
        public virtual void Append(Action action)
        {
            // Leaf action types keep this version, so giving them children in data makes
            // CreateAction throw.
            throw new NotSupportedException();
        }


        
        /// <summary>
        /// inovke by ActionTreeRunner when is completed
        /// </summary>
        public abstract void OnActionRunnerComplete();
        
        /// <summary>
        /// invoke by rumtime behavior manager
        /// </summary>
        public virtual void KillSelf()
        {
            // Hands this instance back to the same ActionPool singleton that CreateAction
            // allocates from.
            Singleton<ActionPool>.Instance().Free(this);
        }

        public virtual void ReadActionData(ActionData data)
        {
            // Must run before any call to GetSharedVariable or SetSharedVariable, since both index
            // into these two collections.
            mSharedVariableIndex = data.sharedVariables;
            mNonSharedVariables = data.nonSharedVariables;
        }

        public void SetSharedVariable(int index, object val)
        {
            // Example: if mSharedVariableIndex[0] is -1, setting slot 0 to v stores v in
            // mNonSharedVariables[0]; if it is 5, v goes to the runner's shared slot 5. An index
            // past the end of the list throws ArgumentOutOfRangeException.
            int shared_idx = mSharedVariableIndex[index];
            if (shared_idx < 0)
            {
                // 非共享属性
                mNonSharedVariables[index] = val;
            }
            else
            {
                mActionRunner.SetSharedVariable(shared_idx, val);
            }
        }

        public T GetSharedVariable<T>(int index)
        {
            int shared_idx = mSharedVariableIndex[index];
            if(shared_idx < 0)
            {
                // 非共享属性
                object value;
                if (mNonSharedVariables.TryGetValue(index, out value))
                {
                    // This is an unboxing cast, so a stored value whose type differs from T, such
                    // as an int read as float, throws InvalidCastException.
                    return (T)value;
                }
            }
            else
            {
                if(mActionRunner != null)
                    return mActionRunner.GetSharedVariable<T>(shared_idx);
            }

            // Reached when a local slot has no value or no runner is bound, so callers get 0,
            // false or null rather than an error.
            return default(T);
        }



        /// <summary>
        /// Tree Runner start a action node
        /// </summary>
        public static void OnActionStart(Action action)
        {
            action.OnStart();
        }


        /// <summary>
        /// Tree Runner end a action node
        /// </summary>
        public static void OnActionEnd(Action action)
        {
            action.OnEnd();
        }


        /// <summary>
        /// Binds the action to its runner and creature and clears the started flag before OnAwake
        /// runs, so OnAwake overrides can read mCreature.
        /// </summary>
        public void DOAwake(ActionRunner parent, Creature cc)
        {
            mHasStarted = false;
            mActionRunner = parent;
            mCreature = cc;
            OnAwake();
        }

        public static void OnActionComplete(Action action)
        {
            if(action != null)
                action.OnActionRunnerComplete();
        }

        /// <summary>
        /// Drops the runner and creature references so a pooled instance holds neither; DOAwake
        /// sets them again on reuse.
        /// </summary>
        public virtual void OnRecycle()
        {
            mCreature = null;
            mActionRunner = null;
        }



        public virtual void OnDrawGizmos() { }
    }




    public static class ActionDefine
    {
        public const int AnimatorIDLE = 0;

        public enum TypeIndex : byte
        {
            eTypeInt32,
            eTypeBool,
            eTypeFloat,
            eTypeString,
            eTypeVector3,
            eTypeLong,
            eTypeInt32List,
            eTypeVector4,
            eTypeGameObject
        };

        public static Dictionary<string, int> sPropertyNameMap;
        public static Dictionary<int, string> sPropertyNameLookup;     // look up string by index
        public static Dictionary<int, Type> sPropertyTypeMap;

        public static Type TypeInt32 = typeof(Int32);
        public static Type TypeBool = typeof(bool);
        public static Type TypeFloat = typeof(float);
        public static Type TypeString = typeof(string);
        public static Type TypeVector3 = typeof(Vector3);
        public static Type TypeLong = typeof(Int64);
        public static Type TypeInt32List = typeof(List<int>);
        public static Type TypeVector4 = typeof(Vector4);
        public static Type TypeGameObject = typeof(GameObject);


        /// <summary>
        /// Must run before any lookup below, which would otherwise hit null dictionaries. For each
        /// of the 192 indices, the first letter of the enum name picks the value type: N Int32, B
        /// bool, F float, S string, V Vector3, L Int64, M List&lt;int&gt;, G GameObject. Any other
        /// letter leaves that index without a type, and GetSharedVariablesType then throws
        /// KeyNotFoundException for it.
        /// </summary>
        public static void Initialize()
        {
            sPropertyNameMap = new Dictionary<string, int>();
            sPropertyNameLookup = new Dictionary<int, string>();
            sPropertyTypeMap = new Dictionary<int, Type>();

            const int sharedVariablesCount = 192;
            for (int i = 0; i < sharedVariablesCount; ++i)
            {
                String name = ((ActionSharedVariables)i).ToString();
                switch (name[0])
                {
                    case 'N': sPropertyTypeMap.Add(i, TypeInt32);
                        break;
                    case 'B': sPropertyTypeMap.Add(i, TypeBool);
                        break;
                    case 'F': sPropertyTypeMap.Add(i, TypeFloat);
                        break;
                    case 'S': sPropertyTypeMap.Add(i, TypeString);
                        break;
                    case 'V': sPropertyTypeMap.Add(i, TypeVector3);
                        break;
                    case 'L': sPropertyTypeMap.Add(i, TypeLong);
                        break;
                    case 'M': sPropertyTypeMap.Add(i, TypeInt32List);
                        break;
                    case 'G': sPropertyTypeMap.Add(i, TypeGameObject);
                        break;
                    default:
                        break;
                }

                // replace the two-character prefix with '#'
                string cut = "#" + name.Substring(2, name.Length - 2);

                string interned = string.Intern(cut); // get interned instance
                sPropertyNameMap.Add(interned, i);
                sPropertyNameLookup.Add(i, interned);
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException for a name that Initialize did not produce; keys include the
        /// leading '#'.
        /// </summary>
        public static int GetSharedVariablesIndex(string key)
        {
            return sPropertyNameMap[key];
        }

        public static string GetSharedVariablesName(int key)
        {
            return sPropertyNameLookup[key];
        }

        public static Type GetSharedVariablesType(int index)
        {
            return sPropertyTypeMap[index];
        }

        public static Type GetSharedVariablesType(string key)
        {
            var index = GetSharedVariablesIndex(key);
            return GetSharedVariablesType(index);
        }
    }



}
