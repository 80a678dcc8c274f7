/*
 * Two named values, 1 and 2; 0 has no name here.
 */
namespace Framework
{
    public enum eUSE_TYPE_SKILL
    {
        USE_TYPE_SKILL = 1,
        USE_SPELL = 2,
    }
}
