/*
 * Contract that requires implementing collections to provide a single Cleanup method.
 */
namespace ConfigJson
{
    public interface IJsonColllection
    {
        void Cleanup();
    }
}
