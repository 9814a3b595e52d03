using UnityEngine;

/// <summary>
/// Plays the music and the sounds by id (the clip of an id is the Resources asset of that name).
/// One is kept across scenes, so the music goes on from screen to screen.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
    AudioSource music;
    AudioSource soundUI;
    AudioSource soundFx;

    void Awake()
    {
        if (Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        music = gameObject.AddComponent<AudioSource>();
        soundUI = gameObject.AddComponent<AudioSource>();
        soundFx = gameObject.AddComponent<AudioSource>();
    }

    /// <summary>Starts a track; the same track already playing goes on without a restart.</summary>
    public void PlayMusic(string id, bool loop)
    {
        if (music.isPlaying && music.clip.name == id) return;
        Play(music, id, loop);
    }

    public void PlaySoundUI(string id, bool loop = false)
    {
        Play(soundUI, id, loop);
    }

    public void StopSoundUI()
    {
        soundUI.Stop();
    }

    public void PlaySoundFx(string id)
    {
        soundFx.PlayOneShot(Resources.Load<AudioClip>(id));
    }

    static void Play(AudioSource source, string id, bool loop)
    {
        source.clip = Resources.Load<AudioClip>(id);
        source.loop = loop;
        source.Play();
    }
}
