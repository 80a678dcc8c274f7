/*
 * Summoned monster that takes the neutral camp and team 0 and, when its owner entity is found,
 * turns to the owner's facing.
 */
using ConfigData;

namespace GameLogic
{
	public class Summon : Monster
	{
		public Summon() : base()
		{
		}

		public override void InitAIProperty()
		{
			_mCampValue = EntityDefines.CampNeutralValue;
			_mTeamID = 0;
			
			Creature owner; 
			if (EntityManager.Instance.FindEntity(attribute.owner, out owner))
			{
				TurnTo(owner.Dir, EntityDefines.DEFAULT_TURNSPEED);
			}
		}
	}
}
