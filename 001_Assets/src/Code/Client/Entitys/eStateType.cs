namespace ConfigData
{
    // Bits of a player's network state (P_STATE), beside eEntityState's; same bits as eEntityBaseAdkType's for NPCs.
    public enum eStateType
    {
        EST_FIGHTPOSE = 8,
        EST_HIT_UNMOVE = 16,
        EST_CANNOT_BE_KICK = 32,
    }
}
