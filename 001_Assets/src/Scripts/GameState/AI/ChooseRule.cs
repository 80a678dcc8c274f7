namespace ActorSystem
{
    // How a pet picks its target (AI option eChooseBy); 0, the default, takes the player's current target.
    public enum ChooseRule
    {
        eNearerPlayer = 1,
        eNearerPlayerTarget = 2,
    }
}
