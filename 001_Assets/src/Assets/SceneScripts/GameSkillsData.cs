// The skill data namespace, which the entity-attribute tasks import.
namespace GameSkills.Data
{
}
