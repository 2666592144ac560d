/*
 * Shows one of three era child objects (past, present, future) under this object and plays
 * background music that matches the era and the day/night flag from the scene's dayNight
 * component. SetActiveChannel switches the era roots and then calls playMusic. playMusic fades in
 * the era's NL clip and starts a coroutine that swaps to the matching looping clip once that NL
 * clip's length has passed. Start must run before either public method, because it finds the scene
 * components and the three child transforms.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ChannelSwapper : MonoBehaviour {
    private Transform past;
    private Transform present;
    private Transform future;
    private dayNight timeOfDay;
	private FadingAudioSource MusicBox;

    [SerializeField]
    private AudioClip PastDay;
    [SerializeField]
    private AudioClip PastDayNL;
    [SerializeField]
    private AudioClip PastNight;
    [SerializeField]
    private AudioClip PastNightNL;
    [SerializeField]
    private AudioClip PresentDay;
    [SerializeField]
    private AudioClip PresentDayNL;
    [SerializeField]
    private AudioClip PresentNight;
    [SerializeField]
    private AudioClip PresentNightNL;
    [SerializeField]
    private AudioClip FutureDay;
    [SerializeField]
    private AudioClip FutureDayNL;
    [SerializeField]
    private AudioClip FutureNight;
    [SerializeField]
    private AudioClip FutureNightNL;

    /// <summary>
    /// Starts at -1, which no case uses, so the same-channel check never skips the first
    /// SetActiveChannel call from Start.
    /// </summary>
    private int currentChannel = -1;

    [SerializeField]
    private int startChannel = 1;
    [SerializeField]
    private float volume = 1.0f;

    private void Start()
    {
        timeOfDay = Object.FindObjectOfType<dayNight>();
		MusicBox = Object.FindObjectOfType<FadingAudioSource>();
        // Child order is fixed: index 0 is the past root, 1 is present and 2 is future.
        past = transform.GetChild(0);
        present = transform.GetChild(1);
        future = transform.GetChild(2);

        SetActiveChannel(startChannel);
    }

    public void SetActiveChannel(int channel)
    {
        // Asking again for the channel already shown does nothing, so the music is not restarted.
        if (currentChannel == channel)
            return;

        switch(channel)
        {
            case 1:
                past.gameObject.SetActive(true);
                present.gameObject.SetActive(false);
                future.gameObject.SetActive(false);
                break;
            case 2:
                past.gameObject.SetActive(false);
                present.gameObject.SetActive(true);
                future.gameObject.SetActive(false);
                break;
            case 3:
                past.gameObject.SetActive(false);
                present.gameObject.SetActive(false);
                future.gameObject.SetActive(true);
                break;
            // A value outside 1–3 leaves the era roots as they are, but it is still stored as
            // currentChannel, and playMusic then starts no track.
            default:
                break;
        }

        currentChannel = channel;

        // The music follows the new channel and uses the current day/night flag.
        playMusic(timeOfDay.isDayTime);
    }

    public void SetLevelActive(int level, bool active)
    {
        // Every level stands under each era root, at the same child index.
        past.GetChild(level).gameObject.SetActive(active);
        present.GetChild(level).gameObject.SetActive(active);
        future.GetChild(level).gameObject.SetActive(active);
    }

    /// <summary>
    /// Change the background music based on the given parameters.
    /// </summary>
    /// <param name="isDayTime">Determines if day or night tracks should be played.</param>
    public void playMusic(bool isDayTime)
    {
        // Cancels a pending playMusicLoop from an earlier call so it cannot replace the new track
        // when its wait ends.
        StopAllCoroutines();

		MusicBox.FadeSpeed = 0.875f;

        switch (currentChannel)
        {
            case 1:
                if (isDayTime)
                {
					MusicBox.Fade(PastDayNL, volume, false);
                    // The wait equals the NL clip's length. For example, a 12 s clip means the
                    // looping day track starts 12 s after the fade begins.
                    StartCoroutine(playMusicLoop(PastDay, PastDayNL.length));
                } else
                {
					MusicBox.Fade(PastNightNL, volume, false);
                    StartCoroutine(playMusicLoop(PastNight, PastNightNL.length));
                }
                break;
            case 2:
                if (isDayTime)
                {
					MusicBox.Fade(PresentDayNL, volume, false);
                    StartCoroutine(playMusicLoop(PresentDay, PresentDayNL.length));
                }
                else
                {
					MusicBox.Fade(PresentNightNL, volume, false);
                    StartCoroutine(playMusicLoop(PresentNight, PresentNightNL.length));
                }
                break;
            case 3:
                if (isDayTime)
                {
					MusicBox.Fade(FutureDayNL, volume, false);
                    StartCoroutine(playMusicLoop(FutureDay, FutureDayNL.length));
                }
                else
                {
					MusicBox.Fade(FutureNightNL, volume, false);
                    StartCoroutine(playMusicLoop(FutureNight, FutureNightNL.length));
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Coroutine that plays the music track after waiting an amount like the previous one was played.
    /// </summary>
    /// <param name="aud">Track to be played.</param>
    /// <param name="previousClipLength">Length of the track that was previously played.</param>
    private IEnumerator playMusicLoop(AudioClip aud, float previousClipLength)
    {
        yield return new WaitForSeconds(previousClipLength);

		// Replaces the clip on the shared audio source and loops it until playMusic runs again.
		MusicBox.audioSource.clip = aud;
		MusicBox.audioSource.loop = true;
		MusicBox.audioSource.Play();
    }
}
