namespace ConfigData
{
    // Teams of entities (SceneObject.TeamID): the main player is in team 1, other players and monsters in 2.
    public enum eTeamType
    {
        TT_DromedaryViper = 3,
    }
}
