using UnityEngine;
// ReSharper disable once CheckNamespace
    // ReSharper disable once InconsistentNaming
    public class DestroyIfBossLevel : MonoBehaviour {
        private void OnEnable()
        {
            // The object stays unless BossLevel raises OnIsBossLevel while it is enabled.
            assets.scripts.BossLevel.OnIsBossLevel += DestroySelf;
        }
        private void OnDisable()
        {
            assets.scripts.BossLevel.OnIsBossLevel -= DestroySelf;
        }

        // ReSharper disable once MemberCanBePrivate.Local
        private void DestroySelf()
        {
            Debug.Log("Removing [" + gameObject.name + "] from Boss level");
            Destroy(gameObject);
        }
    }
