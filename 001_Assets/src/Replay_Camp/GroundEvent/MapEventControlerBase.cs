/*
 * Base component for per-avatar map effect controllers. Awake caches the PlayerAvatar on the same
 * object, OnDestroy unregisters the controller from the MapEventInterface singleton, and
 * subclasses override the validity and reset hooks.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic;

namespace Framework
{
    public class MapEventControlerBase : MonoBehaviour
    {
        protected PlayerAvatar mOwner;
        protected float TimeCounter;
        protected int oldEventID;
        public bool isOn = true;
        public float CheckTime = 0.3f;
        

        protected virtual void Awake()
        {
            mOwner = GetComponent<PlayerAvatar>();
            TimeCounter = 0;
        }

        protected virtual void OnDestroy()
        {
            mOwner = null;
            MapEventInterface.Instance.Remove(this);
        }

        protected virtual bool IsPlayerVaild()
        {
            return null != mOwner && mOwner.gameObject.activeInHierarchy;
        }


        //判断一个环境效果是否有效
        public virtual bool IsEffectVaild(int _id = 0)
        {

            return false;
        }

        
        /// <summary>
        /// Does nothing by default; MapEventInterface.ResetAllEffectConfig calls it on every
        /// registered controller.
        /// </summary>
        public virtual void ResetEffectConfig()
        {

        }
    }
}
