/*
 * Empty singleton: no fields, and the constructor does nothing.
 */
using UnityCommon;
using tsf4g_tdr_csharp;
using ConfigData;
using GameState.Effect;

public class TeamModel : Singleton<TeamModel>
{
    public TeamModel()
    {

    }
}
