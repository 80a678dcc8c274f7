/*
 * OtherPet is a pet kept in the neutral camp. AI setup also places it on the TT_DromedaryViper
 * team, and any later camp value is discarded in favour of neutral, with the 2D collider flag set
 * to 0.
 */
using UnityEngine;
using UnityEngine.UI;
using TableConfig;

namespace GameLogic
{
    [AdvancedInspector.AdvancedInspector(false)]
    public class OtherPet : Pet
    {        
        public OtherPet()
            : base()
        {
        }      

        public override void InitAIProperty()
        {
            _mCampValue = ConfigData.EntityDefines.CampNeutralValue;
            _mTeamID = (int)ConfigData.eTeamType.TT_DromedaryViper;
        }

        public override void SetCampValue(int val)
        {
            _mCampValue = ConfigData.EntityDefines.CampNeutralValue;
            SetCollider2DFlag(0);   //克服战斗召的宠物比如护法 改变死亡状态时 有除数0的异常
        }
    }
}
