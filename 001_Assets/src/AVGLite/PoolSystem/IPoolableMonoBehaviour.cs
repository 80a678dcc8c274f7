namespace PoolSystem
{
    // A component that a pool keeps: the pool tags it with its group and id, calls OnRecycle when it
    // takes it back and OnRespawn when it hands it out again.
    public interface IPoolableMonoBehaviour<T>
    {
        int poolGroup { get; set; }
        T poolID { get; set; }
        void OnRespawn();
        void OnRecycle();
    }
}
