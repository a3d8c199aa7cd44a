/*
 * Declares an empty component with no fields or behaviour, so attaching it does nothing.
 */
using UnityEngine;

public class ShareToFacebook : MonoBehaviour {
}
