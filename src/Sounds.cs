using UnityEngine;

/// <summary>
/// On the object named Sounds that each scene has; each sound plays its own clip through the
/// object's AudioSource.
/// </summary>
public class Sounds : MonoBehaviour
{
    public AudioClip SoundClick;
    public AudioClip SoundObjectRotate;
    public AudioClip SoundObjectComplite;

    static Sounds instance;
    AudioSource source;

    void Awake()
    {
        instance = this;
        source = GetComponent<AudioSource>();
    }

    public void playSoundClick()
    {
        source.PlayOneShot(SoundClick);
    }

    public static void PlaySoundClick()
    {
        instance.playSoundClick();
    }

    public static void PlaySoundObjectRotate()
    {
        instance.source.PlayOneShot(instance.SoundObjectRotate);
    }

    public static void PlaySoundObjectComplite()
    {
        instance.source.PlayOneShot(instance.SoundObjectComplite);
    }
}
