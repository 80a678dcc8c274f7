// Stand-in for Colorful FX's Colorful.RadialBlur (plug-in not available here): called members only.
using UnityEngine;

namespace Colorful
{
    public class RadialBlur : MonoBehaviour
    {
        public float Strength = 0.1f;
        public int Samples = 10;
        public Vector2 Center = new Vector2(0.5f, 0.5f);
    }
}
