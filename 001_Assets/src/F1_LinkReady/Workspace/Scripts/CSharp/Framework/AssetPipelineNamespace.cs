// Namespace that the script event interface imports and that no file of the project declares.
namespace AssetPipeline
{
}
