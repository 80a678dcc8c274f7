// Namespaces that the loaders and pools import and that no file of the project declares (they came
// from libraries that are not part of it); declared here so that the imports resolve.
namespace RenderSettingsModule
{
}

namespace LogSystem
{
}
