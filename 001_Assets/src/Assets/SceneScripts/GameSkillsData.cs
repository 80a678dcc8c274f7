namespace GameSkills.Data
{
}
