/*
 * Holds a window's load state together with a flag for whether it is active.
 */
namespace VELNOZO
{
    public class VELNOZOWindowBaseState 
    {       
        public VELNOZOWindowLoadState LoadState;
        public bool IsActive;              
    }
}
