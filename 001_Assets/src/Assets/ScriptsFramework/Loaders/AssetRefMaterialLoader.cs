/*
 * A single-ref loader specialised for Material assets.
 */
using UnityEngine;

namespace Loaders
{
    public class AssetRefMaterialLoader : AssetRefLoaderGeneric<Material> { }
}
