/*
 * Creates one T lazily on the first Instance() call. The public field can also be set or cleared
 * directly.
 */
namespace UnityCommon
{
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
