/*
 * Declares a monster idle state that adds nothing to AIState.
 */
using ActorSystem;
using GameLogic;
using UnityEngine;

namespace GameState.AI
{
       public class AIStateMonsterIdle : AIState
       {

	       public AIStateMonsterIdle()
	       {
		    
	       }
       }
}
