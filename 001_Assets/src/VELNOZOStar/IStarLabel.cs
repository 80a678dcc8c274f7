namespace VELNOZO
{
    // A row of stars: solid ones over background ones.
    public interface IStarLabel
    {
        void SetStarNum(int number);

        void SetStarActive(bool active);

        void SetStarLabel(int totalStar, int solidStar);

        void InitStar(int totalStar, int solidStar);
    }
}
