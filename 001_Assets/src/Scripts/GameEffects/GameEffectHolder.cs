/*
 * Keeps a named list of effect handles for one GameObject and resolves them through the
 * GameEffectMgr singleton. The component registers itself with the manager in Awake. On destroy it
 * unregisters, asks the manager to stop every handle it still holds and empties the list. Lookups
 * by name return the first entry whose handle the manager still knows, and deletion puts that
 * effect to sleep immediately or after a delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GameLogic;

namespace GameEffects
{
    public class GameEffectHolder : MonoBehaviour
    {
        public struct EffectGUID
        {
            public int handle;
            public string guid;
        }

        /// <summary>
        /// Guards Register and UnRegister so the manager is never given this holder twice or asked
        /// to remove it twice.
        /// </summary>
        private bool IsRegister = false;

        public List<EffectGUID> mHoldingEffect = new List<EffectGUID>();

        void Awake()
        {
            Register();
        }

        void OnDestroy()
        {
            UnRegister(true);
        }

        public void Register()
        {
            if(IsRegister)
            {
                return;
            }
            IsRegister = true;
            UnityCommon.SharedSingletonBehaviour<GameEffectMgr>.Instance.AddGameEffectHolder(this);
        }

        public void AddEffect( int h, string name )
        {
            // Duplicate names are allowed. Lookups and removals act on the first matching entry.
            mHoldingEffect.Add( new EffectGUID(){ handle = h, guid = name} );
        }

        public IEnumerator _DeleteEffect(string name, float timeout)
        {
            // This delayed path looks up the effect without removing it, so its entry stays in the
            // list after the effect is put to sleep.
            yield return Yielders.GetWaitForSeconds(timeout);

            EffectObjectBase eb;
            if( GetEffect( name, out eb, false) )
            {
                eb.RequestSleep(true);
            }
        }

        public void DeleteEffect( string name, float timeout = 0.0f )
        {
            // A timeout of zero or less sleeps the effect at once and drops its entry. Otherwise a
            // coroutine does it later, which needs this component to be active.
            if( timeout <= 0.0f )
            {
                EffectObjectBase eb;
                if( GetEffect( name, out eb, true) )
                {
                    eb.RequestSleep(true);
                }
            } else
                StartCoroutine( _DeleteEffect(name, timeout) );
        }

        public bool GetEffect( string name, out EffectObjectBase obj, bool remove = false )
        {
            for( int i = 0; i < mHoldingEffect.Count; ++i )
            {
                if( mHoldingEffect[i].guid == name )
                {
                    // An entry whose handle the manager no longer finds is skipped, and the search
                    // continues with later entries of the same name.
                    if(UnityCommon.SharedSingletonBehaviour<GameEffectMgr>.Instance.FindEffect(mHoldingEffect[i].handle, out obj))
                    {
                        if(remove)
                        {
                            mHoldingEffect.RemoveAt(i);
                        }
                        return true;
                    }
                }                
            }

            obj = null;
            return false;
        }

        public void RemoveEffect(string name)
        {
            // Only the first entry with the name is removed, and the effect itself is left
            // running.
            for (int i = 0; i < mHoldingEffect.Count; ++i )
            {
                if (mHoldingEffect[i].guid == name)
                {
                    mHoldingEffect.RemoveAt(i);
                    break;
                }
            }
        }

        public void UnRegister( bool stopeffects = true )
        {
            if(!IsRegister)
            {
                return;
            }


            // The manager forgets the holder before the effects are stopped, and the list is
            // cleared whether or not the effects were stopped.
            IsRegister = false;
            UnityCommon.SharedSingletonBehaviour<GameEffectMgr>.Instance.RemoveGameEffectHolder(this);

            if( stopeffects )
            {
                foreach( EffectGUID eg in mHoldingEffect )
                {
                    UnityCommon.SharedSingletonBehaviour<GameEffectMgr>.Instance.StopEffect(eg.handle);
                }
            }
            mHoldingEffect.Clear();
        }

        public void StopEffect( int handle )
        {
            // Only the first matching entry is removed from the list. No call is made to the
            // manager here.
            for( int i = 0; i < mHoldingEffect.Count; ++i )
            {
                if( mHoldingEffect[i].handle == handle )
                {
                    mHoldingEffect.RemoveAt(i);
                    break;
                }
            }
        }

        public void StopAllEffect()
        {
            // Only the bookkeeping is cleared, so no manager calls are made for the dropped
            // handles.
            mHoldingEffect.Clear();
        }
    }
}
