/*
 * A singleton that, when constructed, loads the player AI config table from
 * config/rawdata/playeraiconfig into a dictionary keyed by int.
 */
using UnityEngine;
using ConfigData;

namespace GameState
{
       public class PlayerAIModel : UnityCommon.Singleton<PlayerAIModel>
       {

	       public RawDataIntDictionary<playeraiconfig> playerAIConfig;

	       public PlayerAIModel()
	       {
		       this.playerAIConfig = new RawDataIntDictionary<playeraiconfig>("config/rawdata/playeraiconfig", playeraiconfig.MAXKEY, playeraiconfig.SPLITTER, playeraiconfig.CRC);
	       }
       }
}
