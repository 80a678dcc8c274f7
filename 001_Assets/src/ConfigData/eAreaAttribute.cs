/*
 * Marks an area as having no attribute or as hostile.
 */
namespace ConfigData
{
    public enum eAreaAttribute
    {
        EAA_NONE = 0,
        EAA_HOSTILE = 1,
    }
}
