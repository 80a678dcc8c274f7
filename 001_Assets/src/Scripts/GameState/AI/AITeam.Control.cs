namespace GameState.AI
{
    public partial class AITeam
    {
        // Stops the AI of every member (a cut scene takes them over); StartAI gives it back.
        public void StopAI()
        {
            for (int i = 0; i < TeamMembers.Count; i++)
            {
                TeamMembers[i].StopAI();
            }
        }
    }
}
