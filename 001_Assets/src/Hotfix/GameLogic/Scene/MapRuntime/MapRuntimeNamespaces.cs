namespace AssetBundleEncrypt { }
namespace AmazingAssets.OutlinedWorld.Runtime { }
