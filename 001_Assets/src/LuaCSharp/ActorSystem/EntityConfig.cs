/*
 * Holds one static string, ENTITYROOT, that other code can read or reassign.
 */
namespace ActorSystem
{
	class EntityConfig
	{
		public static string ENTITYROOT = "EntityRoot";
		
	}
}
