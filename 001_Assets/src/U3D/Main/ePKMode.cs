/*
 * Lists PK modes, each with a fixed integer from 0 to 6.
 */
namespace ConfigData
{
    public enum ePKMode
    {
        FRIENDLY = 0,
        TEAM = 1,
        HOSTILE = 2,
        GUILD = 3,
        GoodAndEvil = 4,
        SERVER = 5,
        STANDPOINTMODE = 6,
    }
}
