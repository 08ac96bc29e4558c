/*
 * Serializable totals for averaging: summed score and number of games.
 */
namespace Game.Code.Average
{
    [System.Serializable]
    public class AverageScoreData
    {
        public int TotalScore;
        public int GamesCount;
    }
}
