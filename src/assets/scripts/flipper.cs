/*
 * Turns the camera 180 degrees about z on each ball-wall hit and sets it back to 0 when
 * WallExploder.OnExplode fires.
 */
using System;
using UnityEngine;

// ReSharper disable once CheckNamespace

namespace assets.scripts
{
    // ReSharper disable once InconsistentNaming

    public class Flipper : MonoBehaviour
    {
        public Transform CameraTransform;

        private void OnEnable()
        {
            BallHitWall.OnBallHitWall += FlipCamera;
            WallExploder.OnExplode += ResetCamera;
        }

        private void OnDisable()
        {
            BallHitWall.OnBallHitWall -= FlipCamera;
            WallExploder.OnExplode -= ResetCamera;
        }

        // ReSharper disable once UnusedParameter.Local
        private void FlipCamera(GameObject ball)
        {
            // eulerAngles.z is reported in the 0 to 360 range, so an upright camera reads 0 and
            // goes to 180, while 180 or any other angle goes to 0.
            var z = Math.Abs(CameraTransform.rotation.eulerAngles.z) < Mathf.Epsilon ? 180 : 0;
            CameraTransform.eulerAngles = new Vector3(0, 0, z);
        }

        private void ResetCamera()
        {
            CameraTransform.eulerAngles = new Vector3(0, 0, 0);
        }
    }
    // ReSharper restore InconsistentNaming
}
// ReSharper restore CheckNamespace
