/*
 * Holds EntityStateSwitch, an Off/On enum nested in EntityBase.
 */
namespace NetWorkUnit
{
    public class EntityBase
    {
        public enum EntityStateSwitch
        {
            Off = 0,
            On = 1,
        }
    }
}
