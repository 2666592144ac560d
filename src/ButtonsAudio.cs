/*
 * Plays button sounds through the attached AudioSource: PlayPush always uses the on clip, while
 * Play alternates between the on and off clips, starting with on.
 */
using UnityEngine;

public class ButtonsAudio : MonoBehaviour
{
	public AudioClip onSound;
	public AudioClip offSound;

	bool on = true;
    public void PlayPush()
    {
		GetComponent<AudioSource>().clip = onSound;
		GetComponent<AudioSource>().Play();
	}
	public void Play()
	{
		if (on)
		{
			GetComponent<AudioSource>().clip = onSound;
		}
		else
		{
			GetComponent<AudioSource>().clip = offSound;
		}
		on = !on;
		GetComponent<AudioSource>().Play();
	}
}
