/*
 * Implementers provide one parameterless method, OnRecycle, that returns nothing.
 */
namespace EntityModule
{
    public interface IEntityModule
    {
        void OnRecycle();
    }
}
