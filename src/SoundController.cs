/*
 * Stops the music or plays a click on one shared AudioSource.
 */
using UnityEngine;

public class SoundController : MonoBehaviour
{
	public AudioSource source;
	public AudioClip buttonClick;

	public void StopMusic()
	{
		source.Stop();
	}

	public void ButtonClick()
	{
		source.PlayOneShot(buttonClick);
	}
}
