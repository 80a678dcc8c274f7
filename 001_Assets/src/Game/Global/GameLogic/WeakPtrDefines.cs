/*
 * Init replaces the shared empty pointers of CreaturePtr and EffectPtr with new ones that hold
 * null.
 */
namespace Common
{
    public static class WeakPtrDefines
    {
        public static void Init()
        {
            CreaturePtr.emptyptr = new CreaturePtr(null);
            EffectPtr.emptyptr = new EffectPtr(null);
        }
    }
}
