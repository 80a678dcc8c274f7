using UnityEngine;

namespace VELNOZO
{
    public static class TransformExtensions
    {
        // The transform as the RectTransform a UI object has (null for a plain Transform).
        public static RectTransform rectTransform(this Transform transform)
        {
            return transform as RectTransform;
        }
    }
}
