namespace Framework
{
    // Formation positions of a player's battle pets (PetInterface keeps one list per position; three positions).
    public enum eFORMATION_POS
    {
        TOP = 0,
        END = 3,
    }
}
