/*
 * Subclass of VELNOZOImageClicker that adds nothing, so it behaves like its base.
 */
namespace VELNOZO
{
    public class VELNOZOClicker : VELNOZOImageClicker
    {
    }
}
