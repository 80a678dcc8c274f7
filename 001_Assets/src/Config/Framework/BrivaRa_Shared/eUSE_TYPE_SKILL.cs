namespace Framework
{
    // How the server reports a pet's skill use (first field of the pet-use-skill message).
    public enum eUSE_TYPE_SKILL
    {
        USE_TYPE_SKILL = 1,
        USE_SPELL = 2,
    }
}
