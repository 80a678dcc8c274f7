using UnityEngine;

namespace Framework
{
    // The chat's voice settings holder; _dirType names the player's data folder for voice files.
    public class VoiceManager : MonoBehaviour
    {
        public const string _dirType = "Voice";
    }
}
