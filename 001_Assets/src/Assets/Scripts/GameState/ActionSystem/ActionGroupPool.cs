/*
 * Keeps ActionDataSources by name and recycles the Action trees they build. Alloc pops a freed
 * tree of that name, or else has the source create one and records which source built it. Free
 * puts a tree back on its name's stack only if it still belongs to the source currently registered
 * under that name, and otherwise kills it. Registering a source under an existing name forgets the
 * trees kept for that name. ClearCache kills every kept tree but keeps the sources.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ActionSystem
{
    public class ActionGroupPool
    {
        private readonly Dictionary<string, ActionDataSource> mSources = new Dictionary<string, ActionDataSource>();
        private readonly Dictionary<string, Stack<Action>> mTrees = new Dictionary<string, Stack<Action>>();
        /// <summary>
        /// Records which source built each tree, so Free can tell whether a returned tree matches
        /// the name's current source.
        /// </summary>
        private readonly Dictionary<Action, ActionDataSource> mOwners = new Dictionary<Action, ActionDataSource>();

        public ActionDataSource CreateActionDataSource(TextAsset asset)
        {
            ActionDataSource source = ActionDataSource.CreateTextAsset(asset);
            AddActionDataSource(source);
            return source;
        }

        public void AddActionDataSource(ActionDataSource source)
        {
            mSources[source.name] = source;
            mTrees.Remove(source.name);
        }

        public ActionDataSource GetActionDataSource(string name)
        {
            ActionDataSource source;
            if (name != null && mSources.TryGetValue(name, out source))
            {
                return source;
            }
            return null;
        }

        // A tree of the named source: a freed one when there is, else a new one; null when there is no such source.
        public Action Alloc(string name)
        {
            Stack<Action> trees;
            // The name must not be null, because a Dictionary lookup throws on a null key.
            if (mTrees.TryGetValue(name, out trees) && trees.Count > 0)
            {
                return trees.Pop();
            }
            ActionDataSource source = GetActionDataSource(name);
            if (source == null)
            {
                return null;
            }
            Action tree = source.Create();
            if (tree != null)
            {
                mOwners[tree] = source;
            }
            return tree;
        }

        public void Free(string name, Action root)
        {
            if (root == null)
            {
                return;
            }
            ActionDataSource owner;
            // For example, if a tree was allocated before "Foo" was replaced, its owner is the old
            // source, so it fails the owner check and is killed rather than pooled.
            if (name == null || !mSources.ContainsKey(name) || !mOwners.TryGetValue(root, out owner) || owner != mSources[name])
            {
                mOwners.Remove(root);
                root.KillSelf();
                return;
            }
            Stack<Action> trees;
            if (!mTrees.TryGetValue(name, out trees))
            {
                trees = new Stack<Action>();
                mTrees.Add(name, trees);
            }
            // Guards against a double Free putting one tree on the stack twice, which would let
            // two Alloc calls share it. Contains is a linear scan.
            if (!trees.Contains(root))
            {
                trees.Push(root);
            }
        }

        // Gives the kept trees' nodes back to the ActionPool; the sources stay.
        public void ClearCache()
        {
            foreach (var trees in mTrees.Values)
            {
                foreach (Action root in trees)
                {
                    mOwners.Remove(root);
                    root.KillSelf();
                }
            }
            mTrees.Clear();
        }
    }
}
