/*
 * Component with an empty Start, so adding it to an object has no effect.
 */
using UnityEngine;

public class UnityAdsInit : MonoBehaviour
{
    private void Start()
    {
    }
}
