namespace ConfigData
{
    /// <summary>
    /// Command events: hit and kick, their calculations, playing the main effect, and damage
    /// received.
    /// </summary>
    public enum eCommandEvent
    {
        Hit = 0,
        Kick = 1,
        HitCalc = 2,
        KickCalc = 3,
        PlayMainEffect = 4,
        eReceiveDmg = 5,
    }
}
