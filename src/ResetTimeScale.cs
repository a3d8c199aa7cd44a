/*
 * Sets game time back to normal speed when this object starts.
 */
using UnityEngine;

public class ResetTimeScale : MonoBehaviour
{
    private void Start()
    {
        Time.timeScale = 1f;
    }
}
