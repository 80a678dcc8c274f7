namespace AssetBundles
{
}
