/*
 * Tween setting enums: local, world or blended transform space; play once or restart.
 */
namespace Common
{
    public enum eDOTweenTransformType
    {
        eLocal,
        eWorld,
        eBlendLocal,
        eBlendWorld,
    }

    public enum eDOTweenPlayMode
    {
        eOnce,
        eRestart,
    }
}
