// Namespaces that the map runtime names in its using directives and that no file of the game declares
// (AmazingAssets.OutlinedWorld.Runtime is a plug-in of which the game uses no type).
namespace AssetBundleEncrypt { }
namespace AmazingAssets.OutlinedWorld.Runtime { }
