namespace Framework
{
    // A widget that shows system notices (tips, horse-race lamp, fixed notices...).
    public interface ChatSystemMessageReceiver
    {
        void OnRecvSystemMessage(int prefabIndex, string iconname, string sender, string message);
    }
}
