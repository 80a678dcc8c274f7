namespace ConfigData
{
    /// <summary>
    /// State values 8, 16 and 32 are distinct bits that can be combined in a mask.
    /// </summary>
    public enum eStateType
    {
        EST_FIGHTPOSE = 8,
        EST_HIT_UNMOVE = 16,
        EST_CANNOT_BE_KICK = 32,
    }
}
