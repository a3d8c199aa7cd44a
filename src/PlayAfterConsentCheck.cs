/*
 * In Start, enables the logo renderer, the animator cached in Awake and the intro audio source.
 */
using UnityEngine;

public class PlayAfterConsentCheck : MonoBehaviour
{
	public AudioSource IntroSound;
	
	public SpriteRenderer Logo;
	
	private Animator _animator;


	private void Awake()
	{
		_animator = GetComponent<Animator>();
	}

	private void Start()
	{
		Play();
	}

	private void Play()
	{
		Logo.enabled = true;
		_animator.enabled = true;
		IntroSound.enabled = true;
	}
}
