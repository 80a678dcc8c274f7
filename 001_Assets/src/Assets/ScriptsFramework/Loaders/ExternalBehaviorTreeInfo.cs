/*
 * Data holders for a behaviour tree entry, plus an enumerator whose MoveNext stays true until
 * ExternalBehaviorTreeManager reports that loading is done, so a coroutine that yields it waits
 * for that load.
 */
using BehaviorDesigner.Runtime;
using System.Collections.Generic;
using PoolSystem;
using UnityEngine;

namespace Loaders
{
    public class ExternalBehaviorTreeInfoBase
    {

        public string editor_desc;
        public string tag;

    }

    public class ExternalBehaviorTreeInfo : ExternalBehaviorTreeInfoBase
    {
        public ExternalBehaviorTree ebt;
    }
    public class ExternalBehaviorTreeManagerRequest : System.Collections.IEnumerator
    {
        public delegate void ProgressCallback(int i,int max);
        public ProgressCallback onProgress;
        public object Current
        {
            get
            {
                // No value is ever produced; only MoveNext matters to the caller.
                return null;            
            }
        }

        public bool MoveNext()
        {
          return !ExternalBehaviorTreeManager.IsLoadedFinish();
        }

        public void Reset()
        {
          
        }
    }
}
