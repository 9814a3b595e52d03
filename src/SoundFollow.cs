using UnityEngine;

/// <summary>
/// A sound placed on an object (a button's click, a wheel's spin): plays the AudioSource beside
/// it, whose clip is, where none is set, the Resources asset named after the object.
/// </summary>
public class SoundFollow : MonoBehaviour
{
    AudioSource source;

    public void PlaySound()
    {
        Source().Play();
    }

    public void StopSound()
    {
        Source().Stop();
    }

    AudioSource Source()
    {
        if (source == null)
        {
            source = GetComponent<AudioSource>();
            if (source == null) source = gameObject.AddComponent<AudioSource>();
            if (source.clip == null) source.clip = Resources.Load<AudioClip>(gameObject.name);
        }
        return source;
    }
}
