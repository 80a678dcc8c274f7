/*
 * Reference-counted cache entry for one named asset bundle load: it holds a retained
 * AssetBundleRef, an optional main asset and a name-to-object map that is built lazily. Init
 * retains the bundle reference and Unload releases it, and DeleteSelf routes to Unload(false). The
 * name-only constructor never calls Init, so such an entry holds no bundle reference and Unload
 * skips the release.
 */
using AdvancedInspector;
using AssetBundleBuilder;
using Loaders;
using UnityEngine;
using System;
using System.Collections.Generic;
using Common;


namespace PoolSystem
{
    public class CachedAsset : RefObject, IAssetRef
    {
        private static int s_guid = 0;
        [Inspect]
        public string name { get; private set; }
        public Dictionary<string, UnityEngine.Object> assets;
        protected int hitcount = 0;
        protected float timestamp;
        protected float release_delay;
        protected AssetBundleRef m_AssetBundleRef;

        [Inspect]
        public bool isStatic { get; internal set; }

        public CachedAsset(string n, UnityEngine.Object[] o, AssetBundleRef abRef)
        {
            this.name = n;
            Init(abRef);
        }

        public CachedAsset(string n, AssetBundleRef abRef)
        {
            this.name = n;
            Init(abRef);
        }

        public CachedAsset(string n)
        {
            this.name = n;
        }

        public UnityEngine.Object mainAsset { get; set; }

        public string ShowNames()
        {
            return string.Empty;
        }

        /// <summary>
        /// True once the current game time has passed the stored timestamp; after MarkRemove this
        /// is true on any later frame whose time is greater.
        /// </summary>
        public bool ReleaseTimeDue()
        {
            return Time.time > this.timestamp;
        }

        public void MarkRemove()
        {
            this.release_delay = 0.0f;
            this.timestamp = Time.time;
        }

        public void AddAsset(string name, UnityEngine.Object o)
        {
            if (this.assets == null)
            {
                this.assets = new Dictionary<string, UnityEngine.Object>();
            }
            // A duplicate name overwrites the earlier object.
            this.assets[name] = o;
        }

        public T GetAsset<T>(string name) where T : UnityEngine.Object
        {
            if (this.assets == null) { return null; }
            UnityEngine.Object o;
            if (this.assets.TryGetValue(name, out o))
            {
                // Returns null when the stored object is not a T, the same as when the name is
                // missing or no asset was ever added.
                return o as T;
            }
            return null;
        }

        public AssetBundleRef assetBundleRef
        {
            get { return m_AssetBundleRef; }
        }

        public void Init(AssetBundleRef abRef)
        {
            m_AssetBundleRef = abRef;
            // Retain is called unconditionally, so abRef must not be null here.
            m_AssetBundleRef.Retain();
        }

        protected override void DeleteSelf()
        {
            Unload(false);
        }

        public void Unload(bool flag)
        {
            this.mainAsset = null;
            this.assets = null;
            if (m_AssetBundleRef != null)
                m_AssetBundleRef.Release();
        }

        public bool unloadFlag
        {
            get
            {
                return false;
            }

            set
            {
            }
        }

        int IAssetRef.ReferencedCount
        {
            get
            {
                return base.ReferencedCount;
            }
        }
    }
}
