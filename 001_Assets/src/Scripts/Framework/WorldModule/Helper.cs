namespace Helper
{
}
