namespace PoolSystem
{
    // A plain object that ContainerObjectPoolManager can take back (Free) and hand out again (Alloc):
    // OnRecycle clears it before it goes into the pool.
    public interface IPoolAbleObject
    {
        void OnRecycle();
    }
}
