/*
 * Declares a single hook, OnRecycle, for objects that a pool takes back.
 */
namespace PoolSystem
{
    public interface IPoolAbleObject
    {
        void OnRecycle();
    }
}
