namespace Assets.Scripts.Data
{
}
