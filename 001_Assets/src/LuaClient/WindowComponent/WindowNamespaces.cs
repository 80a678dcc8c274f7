namespace Followers
{
}
