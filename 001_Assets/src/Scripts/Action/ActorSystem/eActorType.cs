namespace ActorSystem
{
    // Kinds of actor; the value is the number of command layers (main, move) its creature runs.
    public enum eActorType
    {
        BATTLEACTOR = 2,
    }
}
