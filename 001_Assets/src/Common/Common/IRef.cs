namespace Common
{
    // Something shared by reference count: each user Retains it and Releases it when done.
    public interface IRef
    {
        void Retain();
        void Release();
    }
}
