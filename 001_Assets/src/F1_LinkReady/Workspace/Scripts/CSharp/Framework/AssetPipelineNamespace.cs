namespace AssetPipeline
{
}
