namespace NetWorkUnit
{
    // Attribute keys of a drop object's entity_attr (the item id is its entity id).
    public static class attr_drop_object
    {
        public const int id = 0;
    }
}
