/*
 * Logs an error at start as a reminder to disable this stub before a build.
 */
using UnityEngine;

public class BannerStub : MonoBehaviour
{
    void Start()
    {
        Debug.LogError("Disable BannerStub before building!");
    }
}
