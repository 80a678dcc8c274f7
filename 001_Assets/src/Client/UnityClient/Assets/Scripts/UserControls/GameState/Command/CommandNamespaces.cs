namespace EliteAsset
{
}
