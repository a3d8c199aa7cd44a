/*
 * DidUserRemovedAds always returns false, so callers treat ads as not removed.
 */
using UnityEngine;

public class IAPChecker : MonoBehaviour
{
    public static bool DidUserRemovedAds()
    {
        return false;
    }
}
