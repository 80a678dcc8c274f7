/*
 * Pooled-component contract: a group, a typed ID, and hooks run on respawn and on recycle.
 */
namespace PoolSystem
{
    public interface IPoolableMonoBehaviour<T>
    {
        int poolGroup { get; set; }
        T poolID { get; set; }
        void OnRespawn();
        void OnRecycle();
    }
}
