/*
 * Runs the aiming arrow. MoveArrow shows it and plays its animation, and a random 1–2 s later
 * StopMoving freezes it. Then 0.5 s after that, SelectDirection broadcasts the arrow's facing and
 * hides it again.
 */
using assets.scripts;
using UnityEngine;

namespace assets.scripts {
    public class CanonArrow : MonoBehaviour {
                                
        public static event System.Action<Vector2> OnDirectionSelected;
        public SpriteRenderer ArrowSprite;
        private Animator _animator;

        public void Start() {
            _animator = GetComponent<Animator>();
            ArrowSprite.enabled = false;
        }

        public void MoveArrow() {
            ArrowSprite.enabled = true;
            _animator.speed = 1;
            var time = Random.Range(1f, 2f);
            // Invoke finds StopMoving and SelectDirection by name, so renaming either breaks the
            // sequence.
            Invoke("StopMoving", time);
        }

        private void StopMoving() {
            _animator.speed = 0;
            Invoke("SelectDirection", 0.5f);
        }

        private void SelectDirection() {
            if (OnDirectionSelected != null) {
                // The reported direction is the arrow's local left, which is transform.right
                // negated.
                OnDirectionSelected(transform.right * -1);
            }
            ArrowSprite.enabled = false;
        }
    }
}
