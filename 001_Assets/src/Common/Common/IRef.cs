/*
 * A counted-reference contract: Retain takes a reference, Release gives it back.
 */
namespace Common
{
    public interface IRef
    {
        void Retain();
        void Release();
    }
}
