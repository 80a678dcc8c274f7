/*
 * Effect quality levels; only eHigh, with value 0, is declared.
 */
namespace ActorSystem
{
    public enum EffectQuality
    {
        eHigh = 0,
    }
}
