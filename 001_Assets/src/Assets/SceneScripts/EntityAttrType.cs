/*
 * Attribute value kinds with fixed codes: eInt 0, eUInt 1, eLong 2, eFloat 3.
 */
namespace GameSkills.Data
{
    public enum EntityAttrType
    {
        eInt = 0,
        eUInt = 1,
        eLong = 2,
        eFloat = 3,
    }
}
