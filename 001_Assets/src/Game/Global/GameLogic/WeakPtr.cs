/*
 * Holds an object reference that reads as invalid once it is null or, for Unity objects,
 * destroyed.
 */
namespace Common
{
    public class WeakPtr<T> where T : class
    {
        protected T mObject;

        public WeakPtr(T obj)
        {
            mObject = obj;
        }

        public T Object
        {
            get { return IsVaild ? mObject : null; }
        }

        public bool IsVaild
        {
            get
            {
                if (mObject == null)
                {
                    return false;
                }
                UnityEngine.Object uo = mObject as UnityEngine.Object;
                // Unity's overloaded == treats a destroyed UnityEngine.Object as null even though
                // the reference is still set, so destroyed objects count as invalid here.
                if (!ReferenceEquals(uo, null) && uo == null)
                {
                    return false;
                }
                return true;
            }
        }

        public void Clean()
        {
            mObject = null;
        }

        /// <summary>
        /// A null-safe check that works for a pointer that may itself be null.
        /// </summary>
        public static bool IsValid<U>(WeakPtr<U> ptr) where U : class
        {
            return ptr != null && ptr.IsVaild;
        }
    }
}
