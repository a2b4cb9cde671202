/*
 * Plays one-shot clips through a single shared AudioSource, each pitched by a step in semitones.
 * The sound setting is persisted as 1 or 0 and defaults to on, and Play returns without sound
 * while it is off. Awake stores the instance in Instance.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance { get; private set; }

    public AudioSource audioSource;

    public AudioClip buttonClip;
    public AudioClip positiveClip;
    public AudioClip richerPositiveClip;
    public AudioClip crashClip;
    public AudioClip shieldClip;

    public bool soundOn
    {
        get { return PersistenceHelper.GetInt(PersistenceKey.SoundOn, 1) == 1; }
        set { PersistenceHelper.SetInt(PersistenceKey.SoundOn, value ? 1 : 0); }
    }

    private void Awake()
    {
        Instance = this;
    }

    public void PlayButton(int step)
    {
        Play(buttonClip, step);
    }

    public void PlayPositive(int step)
    {
        Play(positiveClip, step);
    }

    public void PlayRicherPositive(int step)
    {
        Play(richerPositiveClip, step);
    }

    public void PlayCrash()
    {
        Play(crashClip, 0);
    }

    public void PlayShield()
    {
        Play(shieldClip, 0);
    }

    // step is in semitones
    private void Play(AudioClip clip, int step)
    {
        if (!soundOn)
        {
            return;
        }

        // For example, step 12 gives pitch 2 (one octave up), step 0 gives 1, and step -12 gives
        // 0.5. The pitch stays on the source until the next Play.
        audioSource.pitch = Mathf.Pow(2, step / 12f);
        audioSource.PlayOneShot(clip);
    }
}
