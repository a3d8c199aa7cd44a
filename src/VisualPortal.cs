/*
 * Plays the portal's open animation through the Animator trigger "open"; the Animator is cached in
 * Start.
 */
using UnityEngine;

public class VisualPortal : MonoBehaviour
{
    private Animator _animator;

	void Start ()
	{
	    _animator = GetComponent<Animator>();
	}

    public void OpenPortal()
    {
        _animator.SetTrigger("open");
    }
}
