/*
 * Shows the time left in a 24-hour power-up window as hours, minutes and seconds after Prefix,
 * ticking once a second, and fades to the splash scene when the time runs out.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PowerUpCountdown : MonoBehaviour
{
    public string Prefix;
    public SceneLoader SceneLoader;
    private TimeSpan _timeLeft;
    private Text _text;
    private DateTime _startTime;

    void Awake()
    {
        _text = GetComponent<Text>();
    }

    void OnEnable ()
    {
        PowerUps.OnPowerUpActive += StartCountdown;
    }

    void OnDisable()
    {
        PowerUps.OnPowerUpActive -= StartCountdown;
    }

    void StartCountdown(PowerUps.Type powerUp, DateTime startTime)
    {
        _startTime = startTime;
        _timeLeft = _startTime.AddHours(24).Subtract(DateTime.Now);
        InvokeRepeating("CountdownTick", 0, 1);
    }

    void CountdownTick()
    {
        _timeLeft = _timeLeft.Subtract(TimeSpan.FromSeconds(1));
        TimeSpan elapsed = _startTime.AddHours(24).Subtract(DateTime.Now);

        // The local count is resynced to the clock when less than a second remains or when it runs
        // more than 10 s ahead. For example, after a 60 s pause, a local 3600 s against a real
        // 3540 s resyncs to 3540 s.
        if(elapsed.TotalSeconds < 1 || (elapsed.TotalSeconds + 10) < _timeLeft.TotalSeconds)
        {
                _timeLeft = elapsed;
        }
        if (_timeLeft.TotalSeconds <= 0)
        {
            CancelInvoke("CountdownTick");
            _timeLeft = TimeSpan.Zero;
            SceneLoader.SlowFadeOutToScene("splash");
            return;
        }

        _text.text =  Prefix + _timeLeft.Hours.ToString("D2") + ":" + _timeLeft.Minutes.ToString("D2") + ":" + _timeLeft.Seconds.ToString("D2");
    }
}
