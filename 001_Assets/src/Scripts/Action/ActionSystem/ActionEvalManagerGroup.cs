/*
 * Keeps a per-name table of ActionEvalManager instances in a shared singleton behaviour.
 * SetEvalManager binds a name to an action tree, and GetEvalManager returns the bound manager or
 * creates one on demand.
 */
using System.Collections.Generic;
using UnityCommon;

namespace ActionSystem
{
    public class ActionEvalManagerGroup : SharedSingletonBehaviour<ActionEvalManagerGroup>
    {
        private readonly Dictionary<string, ActionEvalManager> mManagers = new Dictionary<string, ActionEvalManager>();

        public void SetEvalManager(string name, string action)
        {
            if (string.IsNullOrEmpty(name))
            {
                return;
            }
            // An empty action unbinds the name, so the next GetEvalManager call falls back to a
            // tree of the same name.
            if (string.IsNullOrEmpty(action))
            {
                mManagers.Remove(name);
                return;
            }
            mManagers[name] = new ActionEvalManager(action);
        }

        // A name nobody set names the action tree itself.
        public ActionEvalManager GetEvalManager(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            ActionEvalManager manager;
            if (!mManagers.TryGetValue(name, out manager))
            {
                // The new manager is cached, so later calls with this name return the same
                // instance.
                manager = new ActionEvalManager(name);
                mManagers[name] = manager;
            }
            return manager;
        }
    }
}
