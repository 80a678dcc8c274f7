/*
 * Object type aliasing the config entity type for collectable creatures.
 */
namespace GameLogic
{
    public enum ObjectType
    {
        CollectableCreature = ConfigData.eEntityType.eCOLLECTABLE_CREATURE,
    }
}
