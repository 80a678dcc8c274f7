namespace ActorSystem
{
    // Quality level at which an actor shows its attachments' effects.
    public enum EffectQuality
    {
        eHigh = 0,
    }
}
