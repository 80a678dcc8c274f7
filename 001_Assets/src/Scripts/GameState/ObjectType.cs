namespace GameLogic
{
    // Types of the entities the client creates by itself (an entity's type is also its entityscriptoptions key).
    public enum ObjectType
    {
        CollectableCreature = ConfigData.eEntityType.eCOLLECTABLE_CREATURE,
    }
}
