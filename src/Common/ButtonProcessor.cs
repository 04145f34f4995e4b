/*
 * Routes UI button presses to GameLoop through the App singleton. Each instance listener performs
 * its action first and then plays the button sound. The static ProcessButton maps the Constant
 * button ids to the same actions without any sound.
 */
using UnityEngine;

namespace Common
{
    public class ButtonProcessor : MonoBehaviour
    {
        /// <summary>
        /// Play opens the tutorial rather than starting play; ButtonPlayTutorialListener is the one
        /// that calls StartTheGame.
        /// </summary>
        public void ButtonPlayListener()
        {
            App.GetInstance().main.GoToTutorial();
            App.GetInstance().main.PlaySoundButton();
        }

        public void ButtonRateListener()
        {
            App.GetInstance().main.OpenRatePopup();
            App.GetInstance().main.PlaySoundButton();
        }

        public void ButtonPauseListener()
        {
            App.GetInstance().main.GoToPause();
            App.GetInstance().main.PlaySoundButton();
        }

        public void ButtonResumeListener()
        {
            App.GetInstance().main.ResumeGame();
            App.GetInstance().main.PlaySoundButton();
        }

        /// <summary>
        /// The sound-on button passes false and the sound-off button passes true to ChangeSound,
        /// both in these listeners and in ProcessButton.
        /// </summary>
        public void ButtonSoundOnListener()
        {
            App.GetInstance().main.ChangeSound(false);
            App.GetInstance().main.PlaySoundButton();
        }

        public void ButtonSoundOffListener()
        {
            App.GetInstance().main.ChangeSound(true);
            App.GetInstance().main.PlaySoundButton();
        }

        public void ButtonRetryListener()
        {
            App.GetInstance().main.RetryGame();
            App.GetInstance().main.PlaySoundButton();
        }

        public void ButtonPlayTutorialListener()
        {
            App.GetInstance().main.StartTheGame();
            App.GetInstance().main.PlaySoundButton();
        }

        public void ButtonAchievement()
        {
            App.GetInstance().main.OpenAchievement();
            App.GetInstance().main.PlaySoundButton();
        }

        public void ButtonLeaderboard()
        {
            App.GetInstance().main.OpenLeaderboard();
            App.GetInstance().main.PlaySoundButton();
        }

        /// <summary>
        /// This action goes through AdHelper instead of App.GetInstance().main; the button sound
        /// still goes through main.
        /// </summary>
        public void ButtonMoreGames()
        {
            AdHelper.Instance.ShowMoreGames();
            App.GetInstance().main.PlaySoundButton();
        }

        public void ButtonGoToNextTutorial()
        {
            App.GetInstance().main.GoToNextTutorial();
            App.GetInstance().main.PlaySoundButton();
        }

        public void ButtonGiftListener()
        {
            App.GetInstance().main.GoToGift();
            App.GetInstance().main.PlaySoundButton();
        }

        /// <summary>
        /// Closing the gift screen leads to the result screen.
        /// </summary>
        public void ButtonGiftCloseListener()
        {
            App.GetInstance().main.GoToResult();
            App.GetInstance().main.PlaySoundButton();
        }

        public void ButtonCharacterListener()
        {
            App.GetInstance().main.GoToCharacterPick();
            App.GetInstance().main.PlaySoundButton();
        }

        public void ButtonBackToTitleListener()
        {
            App.GetInstance().main.GoToTitle();
            App.GetInstance().main.PlaySoundButton();
        }

        /// <summary>
        /// Only ids 1 to 7 from Constant have cases here; any other id, such as 8, is only logged
        /// with its number.
        /// </summary>
        public static void ProcessButton(int type)
        {
            switch (type)
            {
                case Constant.BUTTON_PLAY:
                    App.GetInstance().main.GoToTutorial();
                    break;
                case Constant.BUTTON_RATE:
                    App.GetInstance().main.OpenRatePopup();
                    break;
                case Constant.BUTTON_PAUSE:
                    App.GetInstance().main.GoToPause();
                    break;
                case Constant.BUTTON_SOUNDON:
                    App.GetInstance().main.ChangeSound(false);
                    break;
                case Constant.BUTTON_SOUNDOFF:
                    App.GetInstance().main.ChangeSound(true);
                    break;
                case Constant.BUTTON_RESUME:
                    App.GetInstance().main.ResumeGame();
                    break;
                case Constant.BUTTON_RETRY:
                    App.GetInstance().main.RetryGame();
                    break;
                // The default also catches zero and negative ids, which match no button constant.
                default:
                    Debug.Log("push button" + type);
                    break;
            }
        }
    }
}
