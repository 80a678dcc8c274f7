/*
 * A single-ref loader specialised for GameObject assets.
 */
using UnityEngine;

namespace Loaders
{
    public class AssetRefGameObjectLoader : AssetRefLoaderGeneric<GameObject> { }
}
