/*
 * Sets this object's Text to a score-loading error message at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class HighScoreErrorText : MonoBehaviour
{
    private const string AndroidErrorText =
        "could not load scores.\nplease check network availability\nor log into Google Play Games\nand try again.";

    private const string IPhoneErrorText =
        "could not load scores.\nplease check network availability\nor log into GameCenter from\ndevice settings and try again.";

    private const string GenericErrorText = "could not load scores.\nplease check network availability\nand try again";

    private void Start()
    {
        Text text = GetComponent<Text>();
        // The message is chosen without any platform check, so every build shows the Google Play
        // Games wording.
        text.text = AndroidErrorText;
    }
}
