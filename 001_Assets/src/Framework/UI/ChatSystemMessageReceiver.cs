/*
 * Callback for a system chat message with prefab index, icon, sender and text.
 */
namespace Framework
{
    public interface ChatSystemMessageReceiver
    {
        void OnRecvSystemMessage(int prefabIndex, string iconname, string sender, string message);
    }
}
