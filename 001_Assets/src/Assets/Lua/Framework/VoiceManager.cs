/*
 * A MonoBehaviour that holds only the constant "Voice" as _dirType.
 */
using UnityEngine;

namespace Framework
{
    public class VoiceManager : MonoBehaviour
    {
        public const string _dirType = "Voice";
    }
}
