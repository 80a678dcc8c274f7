/*
 * Two UI skin path kinds: StreamingAsset (0) or LocalFiles (1).
 */
namespace VELNOZO
{
    public enum UISkinPathType
    {
        StreamingAsset,
        LocalFiles,
    }
}
