/*
 * A pet AI manager that adds nothing to AIStateManager beyond an empty constructor.
 */
namespace GameState.AI
{
	public class AIPetExecutionManager : AIStateManager
	{
	    public AIPetExecutionManager()
	    {
	        
	    }
	}
}
