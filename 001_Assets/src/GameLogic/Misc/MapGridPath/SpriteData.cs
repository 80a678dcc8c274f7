/*
 * Holds a map from sprite name to index and a list of asset bundle names, both empty when created.
 */
using System.Collections.Generic;

namespace Common.TypeData
{
    public class SpriteData
    {
        public Dictionary<string, int> SpriteIndex = new Dictionary<string, int>();
        public List<string> Assetbundles = new List<string>();
    }
}
