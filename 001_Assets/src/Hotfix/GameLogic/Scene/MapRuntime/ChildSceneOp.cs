/*
 * Declares the ChildSceneOp enum, whose only member is eSetThisMapOnly.
 */
namespace SceneMap
{
    public enum ChildSceneOp
    {
        eSetThisMapOnly,
    }
}
