namespace ActorSystem
{
    public enum ChooseRule
    {
        eNearerPlayer = 1,
        eNearerPlayerTarget = 2,
    }
}
