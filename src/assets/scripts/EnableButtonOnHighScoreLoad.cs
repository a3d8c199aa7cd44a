/*
 * Makes Button interactable once CloudHighScore reports, either through OnHighScoreFetched with
 * score data or through OnHighScoreAndroid with none.
 */
using JetBrains.Annotations;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

// ReSharper disable once CheckNamespace
namespace assets.scripts
{

    public class EnableButtonOnHighScoreLoad : UnityEngine.MonoBehaviour
    {
        public Button Button;

        [UsedImplicitly]
        private void OnEnable()
        {
            CloudHighScore.OnHighScoreFetched += EnableButton;
            CloudHighScore.OnHighScoreAndroid += EnableButtonNoParams;
        }

        [UsedImplicitly]
        // ReSharper disable once UnusedMember.Local
        private void OnDisable()
        {
            CloudHighScore.OnHighScoreFetched -= EnableButton;
            CloudHighScore.OnHighScoreAndroid -= EnableButtonNoParams;
        }

        /// <summary>
        /// The score arguments are discarded; only the arrival of the event matters.
        /// </summary>
        private void EnableButton(IScore userscore, IScore[] toptenscores, string[] names)
        {
            EnableButtonNoParams();
        }

        private void EnableButtonNoParams()
        {
            // Nothing in this class sets it back to false.
            Button.interactable = true;
        }
    }
}
