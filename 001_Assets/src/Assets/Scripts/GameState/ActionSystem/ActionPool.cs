/*
 * Recycles Action objects per ActionType. Alloc pops a freed action or creates the class
 * registered for the type, and Free resets an action and pushes it onto its type's stack. The
 * table mapping types to classes is built on first need by scanning Action's assembly. Both calls
 * keep Action.sActiveActionCount as allocations minus frees.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ActionSystem
{
    public class ActionPool
    {
        private Dictionary<ActionType, Type> mTypes;
        private readonly Dictionary<ActionType, Stack<Action>> mFree = new Dictionary<ActionType, Stack<Action>>();

        public Action Alloc(ActionType type)
        {
            Stack<Action> free;
            if (mFree.TryGetValue(type, out free) && free.Count > 0)
            {
                ++Action.sActiveActionCount;
                return free.Pop();
            }

            Type actionType;
            if (!Types.TryGetValue(type, out actionType))
            {
                // A type with no class, eNone included, throws rather than returning null.
                throw new InvalidOperationException(string.Format("ActionPool: no action class for type {0} ({1})", type, (int)type));
            }
            ++Action.sActiveActionCount;
            return (Action)Activator.CreateInstance(actionType);
        }

        public void Free(Action action)
        {
            if (action == null)
            {
                return;
            }
            action.OnRecycle();
            --Action.sActiveActionCount;

            Stack<Action> free;
            if (!mFree.TryGetValue(action.typeid, out free))
            {
                free = new Stack<Action>();
                mFree.Add(action.typeid, free);
            }
            // Contains is a linear scan of the stack, and it keeps a repeated Free from pushing
            // the same action twice.
            if (!free.Contains(action))
            {
                free.Push(action);
            }
        }

        public void ClearCache()
        {
            // Drops pooled instances but keeps the type table, and the active count is untouched.
            mFree.Clear();
        }

        private Dictionary<ActionType, Type> Types
        {
            get
            {
                if (mTypes == null)
                {
                    mTypes = FindActionTypes();
                }
                return mTypes;
            }
        }

        private static Dictionary<ActionType, Type> FindActionTypes()
        {
            var types = new Dictionary<ActionType, Type>();
            foreach (Type t in typeof(Action).Assembly.GetTypes())
            {
                // Activator can create only concrete Action classes with a parameterless
                // constructor.
                if (t.IsAbstract || !typeof(Action).IsAssignableFrom(t) || t.GetConstructor(Type.EmptyTypes) == null)
                {
                    continue;
                }
                // Each candidate is built once just to read its typeid. These instances are
                // neither pooled nor counted.
                ActionType id = ((Action)Activator.CreateInstance(t)).typeid;
                if (id == ActionType.eNone)
                {
                    continue;
                }
                Type other;
                // When two classes share a typeid, the first one found wins and the later one is
                // logged and skipped.
                if (types.TryGetValue(id, out other))
                {
                    Debug.LogErrorFormat("ActionPool: {0} and {1} both answer type {2}", other.Name, t.Name, id);
                    continue;
                }
                types.Add(id, t);
            }
            return types;
        }
    }
}
