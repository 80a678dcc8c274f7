namespace SceneMap
{
    // What MapResInfo does once a child scene is loaded.
    public enum ChildSceneOp
    {
        eSetThisMapOnly,
    }
}
