/*
 * A placeholder cached asset that holds only a name. It reports no assets, returns a false
 * unloadFlag that ignores writes, and deletes nothing.
 */
using PoolSystem;
using UnityEngine;

namespace Loaders
{
    public class DummyAssetRef : CachedAsset
    {
        public DummyAssetRef(string n) : base(n) {}
        public void Init(AssetBundleBuilder.AssetBundleRef abRef) { }
        public Object[] GetAssetList() { return null; }
        public Object mainAssst { get { return null; } }
        public bool unloadFlag { get { return false; } set { } }
        protected override void DeleteSelf() { }
    }
}
