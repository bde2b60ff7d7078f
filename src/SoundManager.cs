using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance = null;
    public AudioSource EffectsSource; // plays the sound effects

    void Awake()
    {
        Instance = this;
    }

    public void Play(AudioClip clip) // play a single clip
    {
        EffectsSource.clip = clip;
        EffectsSource.Play();
    }

    public void RandomSoundEffect(params AudioClip[] clips) // play one of the clips, picked at random
    {
        Play(clips[Random.Range(0, clips.Length)]);
    }
}
