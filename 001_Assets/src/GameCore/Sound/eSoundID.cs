namespace GameCore
{
    // Ids of the effect sounds the code plays by name (SoundManager.PlayEffect).
    public enum eSoundID
    {
        DIVEINTOWATER = 1,
    }
}
