// Stand-in for Unity's UnityEngine.AssetBundle, AssetBundleRequest and AssetBundleCreateRequest (engine not available here): called members only.
namespace UnityEngine
{
    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundleCreateRequest(AssetBundle bundle)
        {
            assetBundle = bundle;
            Complete();
        }

        public AssetBundle assetBundle { get; private set; }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal AssetBundleRequest(Object asset, Object[] allAssets)
        {
            this.asset = asset;
            this.allAssets = allAssets;
            Complete();
        }

        public Object asset { get; private set; }
        public Object[] allAssets { get; private set; }
    }

    public sealed class AssetBundle : Object
    {
        private AssetBundle()
        {
        }

        public static AssetBundle LoadFromFile(string path)
        {
            return null;
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            return new AssetBundleCreateRequest(LoadFromFile(path));
        }

        public string[] GetAllAssetNames()
        {
            return new string[0];
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return null;
        }

        public Object[] LoadAllAssets()
        {
            return new Object[0];
        }

        public T[] LoadAllAssets<T>() where T : Object
        {
            return new T[0];
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name)
        {
            return new AssetBundleRequest(null, new Object[0]);
        }

        public AssetBundleRequest LoadAllAssetsAsync()
        {
            return new AssetBundleRequest(null, new Object[0]);
        }

        public AssetBundleRequest LoadAllAssetsAsync<T>()
        {
            return new AssetBundleRequest(null, new T[0] as Object[] ?? new Object[0]);
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }
}
