/*
 * A void callback delegate type with no parameters.
 */
namespace Loaders
{
    public delegate void NeedDownloadCallback();
}
