namespace Common
{
    // Which transform values a DOTweenBuilder tween drives: local or world, set or blended (added on).
    public enum eDOTweenTransformType
    {
        eLocal,
        eWorld,
        eBlendLocal,
        eBlendWorld,
    }

    // How a DOTweenBuilder plays its tweens: once, or from the start each time.
    public enum eDOTweenPlayMode
    {
        eOnce,
        eRestart,
    }
}
