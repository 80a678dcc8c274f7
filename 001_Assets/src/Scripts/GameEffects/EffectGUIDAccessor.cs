/*
 * Access mode for an effect GUID: None (the default), Set or Get.
 */
namespace GameEffects
{
    public enum eEffectGUIDAccessor
    {
        None,
        Set,
        Get,
    }
}
