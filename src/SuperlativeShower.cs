/*
 * Picks which banner to show when a wall explodes: every banner is hidden first, then either the
 * boss text or one random entry of Texts is activated. A boss alert is armed by the boss level's
 * event and used up by the next explosion, so that event has to fire before WallExploder.OnExplode
 * for the alert to replace the superlative.
 */
using UnityEngine;

public class SuperlativeShower : MonoBehaviour
{
    public GameObject[] Texts;
    public GameObject BossText;
    private bool _showBossAlert;

    void OnEnable()
    {
        WallExploder.OnExplode += ShowText;
        assets.scripts.BossLevel.OnWillShowBossAfterExplode += ShowBossAlertOnExplode;
    }

    void OnDisable()
    {
        WallExploder.OnExplode -= ShowText;
        assets.scripts.BossLevel.OnWillShowBossAfterExplode -= ShowBossAlertOnExplode;
    }

    private void ShowBossAlertOnExplode()
    {
        _showBossAlert = true;
    }

    private void ShowText()
    {
        BossText.SetActive(false);

        DisableAllOtherTexts();

        // The flag is cleared in ShowBossAlert, so one arming shows the boss text on one explosion
        // only, and later explosions return to random superlatives.
        if (_showBossAlert)
        {
            ShowBossAlert();
            return;
        }

        ShowSuperlative();
    }

    private void ShowBossAlert()
    {
        BossText.SetActive(true);

        _showBossAlert = false;
    }

    private void ShowSuperlative()
    {
        // Random.Range with ints excludes the max, so index is always valid; an empty Texts
        // array would throw.
        var index = Random.Range(0, Texts.Length);

        Texts[index].SetActive(true);
    }

    private void DisableAllOtherTexts()
    {
        foreach (var text in Texts)
        {
            text.SetActive(false);
        }
    }
}
