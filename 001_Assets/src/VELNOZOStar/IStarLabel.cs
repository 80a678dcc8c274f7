namespace VELNOZO
{
    public interface IStarLabel
    {
        void SetStarNum(int number);

        void SetStarActive(bool active);

        void SetStarLabel(int totalStar, int solidStar);

        void InitStar(int totalStar, int solidStar);
    }
}
