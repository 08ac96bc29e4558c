/*
 * Interface pairing a check for showing the rater button with opening the rating page.
 */
namespace CalsaLio.GameplayUI.Rater.API
{
    public interface IRaterModel
    {
        bool CanShowRaterButton();

        void OpenRatingPage();
    }
}
