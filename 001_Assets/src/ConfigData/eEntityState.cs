/*
 * The values are distinct powers of two, so they can be OR-ed together.
 */
namespace ConfigData
{
    public enum eEntityState
    {
        Die = 1,
        eEntityState_SkipLocating = 2,
        eEntityState_CanBeFreeze = 4,
    }
}
