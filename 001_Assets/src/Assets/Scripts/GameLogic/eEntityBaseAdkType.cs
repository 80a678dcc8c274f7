/*
 * The values are distinct powers of two: 1, 8, 16 and 32.
 */
namespace ConfigData
{
    public enum eEntityBaseAdkType
    {
        ENTITY_ADK_DEAD = 1,
        ENTITY_ADK_BATTLE = 8,
        ENTITY_ADK_KICKBACK = 16,
        ENTITY_ADK_ALWAYSVISIBLE = 32,
    }
}
