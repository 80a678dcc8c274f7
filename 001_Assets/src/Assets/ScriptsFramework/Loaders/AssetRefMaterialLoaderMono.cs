/*
 * The component form of the generic ref loader, fixed to Material assets.
 */
using UnityEngine;

namespace Loaders
{
    public class AssetRefMaterialLoaderMono : AssetRefLoaderGenericMono<Material> { }
}
