namespace VELNOZO
{
    // Where CSGUIUISkinLoader reads its skin image from.
    public enum UISkinPathType
    {
        StreamingAsset,
        LocalFiles,
    }
}
