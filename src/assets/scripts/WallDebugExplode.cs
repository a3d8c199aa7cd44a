/*
 * Speeds up a Wall on the same object for testing explosions. It logs an error as a reminder,
 * saves the wall's speed and delay, then sets the speed to 2 and the delay to 0 so the exploder is
 * enabled as soon as MinX is reached. With SingleExplodeOnly set, the first explosion restores the
 * saved values.
 */
using UnityEngine;

namespace assets.scripts
{
    public class WallDebugExplode : MonoBehaviour
    {

        public bool SingleExplodeOnly;

        private float _prevSpeed;
        private float _prevTimeInMin;
        private Wall _wall;

        void OnEnable()
        {
            WallExploder.OnExplode += ToggleNormalWall;
        }

        void OnDisable()
        {
            WallExploder.OnExplode -= ToggleNormalWall;
        }

        void Start()
        {
            Debug.LogError("WallDebugExplode is enabled! Turn off before building!!!");
            _wall = GetComponent<Wall>();
            _prevSpeed = _wall.ForwardSpeed;
            _prevTimeInMin = _wall.TimeInMin;

            _wall.ForwardSpeed = 2f;
            _wall.TimeInMin = 0;
        }

        private void ToggleNormalWall()
        {
            // Without SingleExplodeOnly, the fast settings stay in place for every explosion.
            if (SingleExplodeOnly == false)
            {
                return;
            }

            _wall.ForwardSpeed = _prevSpeed;
            _wall.TimeInMin = _prevTimeInMin;
        }
    }
}
