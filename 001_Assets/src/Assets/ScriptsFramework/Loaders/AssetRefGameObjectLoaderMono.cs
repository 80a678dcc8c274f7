/*
 * The component form of the generic ref loader, fixed to GameObject assets.
 */
using UnityEngine;

namespace Loaders
{
    public class AssetRefGameObjectLoaderMono : AssetRefLoaderGenericMono<GameObject> { }
}
