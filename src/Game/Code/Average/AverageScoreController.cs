/*
 * Tracks a running score total and game count in a data object and reports their integer average.
 */
using System.Diagnostics.CodeAnalysis;

namespace Game.Code.Average {
    [SuppressMessage("ReSharper", "MemberHidesStaticFromOuterClass")]
    public class AverageScoreController {
        private readonly AverageScoreData data;

        public AverageScoreController(AverageScoreData data) {
            this.data = data;
        }

        public AverageScoreData Data => data;
        /// <summary>
        /// Integer division truncates, so a total of 10 over 3 games gives 3; zero games yields 0.
        /// </summary>
        public int AverageScore => data.GamesCount > 0 ? data.TotalScore / data.GamesCount : 0;

        public void ProcessGameEnded(int score) {
            data.TotalScore += score;
            data.GamesCount++;
        }

        /// <summary>
        /// Exactly reverses ProcessGameEnded for the same score.
        /// </summary>
        public void ProcessGameContinued(int score) {
            data.TotalScore -= score;
            data.GamesCount--;
        }
    }
}
