/*
 * Body hard-point numbers. None and eBody repeat UNKNOWN and BODY, COMMON is 18 and Max is 19.
 */
namespace ActorSystem
{
    public enum eBodyParts
    {
        UNKNOWN = -1,
        None = UNKNOWN,
        BODY = 0,
        eBody = BODY,
        HP_LH = 1,
        HP_RH = 2,
        HP_WING = 3,
        HP_BACK = 4,
        HP_HAIR = 5,
        HP_HAT = 6,
        COMMON = 18,
        Max = 19,
    }
}
