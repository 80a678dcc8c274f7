namespace ConfigData
{
    // Attributes of a scene area (sceneareaconfig.attributes); 0 is the plain ground outside any area.
    public enum eAreaAttribute
    {
        EAA_NONE = 0,
        EAA_HOSTILE = 1,
    }
}
