namespace UnityCommon
{
    // Lazily created single instance of a plain class: Singleton<T>.Instance().
    // Classes may derive from it (class X : Singleton<X>) or be used through it directly.
    public class Singleton<T> where T : class, new()
    {
        public static T _mInstance;

        public static T Instance()
        {
            if (_mInstance == null)
            {
                _mInstance = new T();
            }
            return _mInstance;
        }
    }
}
