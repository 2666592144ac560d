// Stand-in for FadingAudioSource, a community script that fades music in and out and that no
// registry serves; written from ChannelSwapper's calls. It fades for real, frame by frame.
using UnityEngine;

public class FadingAudioSource : MonoBehaviour
{
    public AudioSource audioSource;
    // volume per second
    public float FadeSpeed = 1;
    AudioClip nextClip;
    float nextVolume;
    bool nextLoop, fadingOut, fadingIn;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    // Fades the playing clip out, then plays clip and fades it in up to volume.
    public void Fade(AudioClip clip, float volume, bool loop)
    {
        nextClip = clip;
        nextVolume = volume;
        nextLoop = loop;
        fadingOut = true;
        fadingIn = false;
    }

    // Once a fade ends the AudioSource is left alone.
    void Update()
    {
        if (fadingOut)
        {
            audioSource.volume -= FadeSpeed * Time.deltaTime;
            if (audioSource.volume > 0 && audioSource.isPlaying)
                return;
            audioSource.volume = 0;
            audioSource.clip = nextClip;
            audioSource.loop = nextLoop;
            audioSource.Play();
            fadingOut = false;
            fadingIn = true;
        }
        else if (fadingIn)
        {
            audioSource.volume = System.Math.Min(nextVolume, audioSource.volume + FadeSpeed * Time.deltaTime);
            fadingIn = audioSource.volume < nextVolume;
        }
    }
}
