namespace RenderSettingsModule
{
}

namespace LogSystem
{
}
