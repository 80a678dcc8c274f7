// Stand-in for Unity's UnityEngine.PostProcessing, UnityEngine.Networking.NetworkSystem and UnityEngine.Assertions (engine not available here): called members only.
namespace UnityEngine.PostProcessing
{
    public sealed class PostProcessingBehaviour : MonoBehaviour
    {
    }
}

namespace UnityEngine.Networking.NetworkSystem
{
    public class StringMessage
    {
    }
}

namespace UnityEngine.Assertions
{
    public static class Assert
    {
    }
}
