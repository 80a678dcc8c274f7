/*
 * Render-body kinds with explicit codes: eNone 0, eBody 1, ePartOfBody 2.
 */
namespace ActorSystem
{
    public enum eRenderBody
    {
        eNone = 0,
        eBody = 1,
        ePartOfBody = 2,
    }
}
