/*
 * Keeps one active power-up, stored in PlayerPrefs as an on flag plus a start time for each type.
 * Boss events only write these records. On a later load, Start restores the first flagged type,
 * clears expired timed ones and raises OnPowerUpActive with the type and its start time, falling
 * back to None.
 */
using System;
using assets.scripts;
using JetBrains.Annotations;
using UnityEngine;

public class PowerUps : MonoBehaviour
{
    public delegate void PowerUpActiveAction(Type powerUp, DateTime startTime);

    public static event PowerUpActiveAction OnPowerUpActive;
    public bool IsTestMode;
    public Type TestPowerUp;
    private Type _activePowerUp;

    public static PowerUps Instance { get; private set; }

    public enum Type
    {
        ExtraLife, 
        SuperBall, 
        ScoreX2, 
        AllPowerUps,
        None
    }

    void Awake()
    {
        // The first instance becomes the shared Instance; any later copy destroys its whole
        // GameObject.
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    void OnEnable()
    {
        DefeatedBosses.OnBossDefeated += ActivatePowerUpForBoss;
        DefeatedBosses.OnImpossibleDefeated += ActivateAllPowerUps;
    }

    void OnDisable()
    {
        DefeatedBosses.OnBossDefeated -= ActivatePowerUpForBoss;
        DefeatedBosses.OnImpossibleDefeated -= ActivateAllPowerUps;
    }

    static void ActivatePowerUpForBoss(Boss boss)
    {
        // The boss is mapped through BossToPowerUpMap and cast to Type. Like every activation
        // here, this only writes the stored records, so the current power-up and the listeners
        // change only on the next Start.
        var powerUp = (Type) BossToPowerUpMap.Bosses[boss];
        ActivatePowerUp(powerUp);
    }

    static void ActivateAllPowerUps()
    {
        ActivatePowerUp(Type.AllPowerUps);
    }

    public bool IsPowerUpActive(Type type)
    {
        // AllPowerUps makes every type except None report active; otherwise only an exact match
        // counts, so with ScoreX2 active, asking for ExtraLife gives false.
        if(type != Type.None && 
            _activePowerUp == Type.AllPowerUps)
        {
            return true;
        }
        return type == _activePowerUp;
    }

    static string Key(Type type)
    {
        // Keys are the enum name plus a suffix, for example ScoreX2PowerUpKey and
        // ScoreX2PowerUpDateKey, so renaming a member orphans its stored records.
        return type + "PowerUpKey";
    }

    static string DateKey(Type type)
    {
        return type + "PowerUpDateKey";
    }

    void Start()
    {
        if(IsTestMode)
        {
            Debug.LogError("PowerUps IsTestMode is on! Disable before building!");
            // Test mode clears every flag and then activates TestPowerUp with the current time, so
            // it is the only flagged type the search below can find.
            foreach (Type powerUp in Enum.GetValues(typeof(Type)))
            {
                DeactivatePowerUp(powerUp);
            }
            ActivatePowerUp(TestPowerUp);
        }
        // Enum.GetValues lists members by value, so the order checked is ExtraLife, SuperBall,
        // ScoreX2, AllPowerUps, None.
        foreach (Type powerUp in Enum.GetValues(typeof(Type)))
        {
            var isPowerUpActive = PlayerPrefs.GetInt(Key(powerUp)) == 1;
            if (!isPowerUpActive)
            {
                continue;
            }
            SetPowerUpIfNotExpired(powerUp);
            // Only the first unexpired flag is restored, even when several are set.
            return;
        }
        SetCurrPowerUp(Type.None, DateTime.Now);
    }

    void SetPowerUpIfNotExpired(Type type)
    {
        if (CannotExpire(type))
        {
            SetCurrPowerUp(type, DateTime.Now);
            return;
        }
        var oldDate = PlayerPrefs.GetString(DateKey(type));
        if (IsNowNewDay(oldDate))
        {
            // Cleared, then the search starts again for a later flag, or None.
            DeactivatePowerUp(type);
            Start();
            return;
        }
       // The stored string is the decimal Int64 written from ToBinary in ActivatePowerUp, so
       // FromBinary recovers the original start time.
       SetCurrPowerUp(type, DateTime.FromBinary(long.Parse(oldDate)));
    }

    public static bool CannotExpire(Type type)
    {
        return type == Type.AllPowerUps || type == Type.None;
    }

    void SetCurrPowerUp(Type powerUp, DateTime startTime)
    {
        _activePowerUp = powerUp;
        if (OnPowerUpActive != null)
        {
            OnPowerUpActive(_activePowerUp, startTime);
        }
    }

    static bool IsNowNewDay(string oldDate)
    {
        // A missing or "0" date counts as a new day, so a flag without a saved date expires.
        if (string.IsNullOrEmpty(oldDate) || oldDate == "0")
        {
            return true;
        }
        return TimeScopeChecker.IsNowNewDay(Int64.Parse(oldDate));
    }

    static void ActivatePowerUp(Type type)
    {
        var unitwarlong = DateTime.Now.ToBinary().ToString(); //Int64
        PlayerPrefs.SetString(DateKey(type), unitwarlong);
        PlayerPrefs.SetInt(Key(type), 1);
        PlayerPrefs.Save();
    }

    static void DeactivatePowerUp(Type type)
    {
        PlayerPrefs.SetInt(Key(type), 0);
        PlayerPrefs.Save();
    }
}
