using System;
using JetBrains.Annotations;
using UnityEngine;

/// <summary>
/// Relays calls to FireBossIntroDone, made from outside the code here, to every OnBossIntroDone
/// subscriber.
/// </summary>
public class BossIntro : MonoBehaviour {
    public static event Action OnBossIntroDone;

    [UsedImplicitly]
    public void FireBossIntroDone() {
        if (OnBossIntroDone != null) {
            OnBossIntroDone();
        }
    }
}
