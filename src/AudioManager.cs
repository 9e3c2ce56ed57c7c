/*
 * Plays sound effects and starts or stops music through two AudioSources. Other code reaches it
 * through the static Instance, which Awake sets to the most recently awoken copy and which is null
 * before any Awake. Music is switched by stopping and starting playback, and effects by the mute
 * flag.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{

    public static AudioManager Instance;

    public AudioClip buttonClickSound;
    public AudioClip puzzleInPlaceSound;
    public AudioClip puzzleDoneSound;
    public AudioClip beginDragSound;
    public AudioClip endDragSound;

    public AudioSource musicAsrc;

    public AudioSource effectsAsrc;

    void Awake()
    {
        Instance = this;
    }

    public void MuteMusic()
    {
        // Stop rewinds the clip, so EnableMusic plays it from the start.
        musicAsrc.Stop();
    }

    public void EnableMusic()
    {
        musicAsrc.Play();
    }

    public void MuteEffects()
    {
        effectsAsrc.mute = true;
    }

    public void EnableEffects()
    {
        effectsAsrc.mute = false;
    }

    public void PlayButtonClick()
    {
        // Checked first so that a muted source does not start a one-shot that would play silently.
        if (!effectsAsrc.mute)
        {
            effectsAsrc.PlayOneShot(buttonClickSound);
        }
    }

    public void PlayPuzzleInPlaceSound()
    {
        if (!effectsAsrc.mute)
        {
            effectsAsrc.PlayOneShot(puzzleInPlaceSound);
        }
    }

    public void PlayPuzzleDoneSound()
    {
        if (!effectsAsrc.mute)
        {
            effectsAsrc.PlayOneShot(puzzleDoneSound);
        }
    }

    public void PlayBeginDragSound()
    {
        if (!effectsAsrc.mute)
        {
            effectsAsrc.PlayOneShot(beginDragSound);
        }
    }

    public void PlayEndDragSound()
    {
        if (!effectsAsrc.mute)
        {
            effectsAsrc.PlayOneShot(endDragSound);
        }
    }
}
