/*
 * Plays one clip at a time from animalSounds on this object's AudioSource, and only while the
 * saved Sound preference is 1.
 */
using UnityEngine;

public class AnimalSounds : MonoBehaviour
{

    public AudioClip[] animalSounds;

    public bool isSoundActive;

    /// <summary>
    /// Starting this component writes Sound as 1 when no choice was saved before.
    /// </summary>
    void Start()
    {
        PlayerPrefs.SetInt("Sound", PlayerPrefs.GetInt("Sound", 1));
    }

    /// <summary>
    /// Stopping first means a new call cuts off any clip still playing, and animalSoundId must be a
    /// valid index into animalSounds.
    /// </summary>
    public void PlaySound(int animalSoundId)
    {
        if (isSoundActive)
        {
            GetComponent<AudioSource>().Stop();
            GetComponent<AudioSource>().clip = animalSounds[animalSoundId];
            GetComponent<AudioSource>().Play();
        }
    }

    /// <summary>
    /// Reads the preference every physics step, so changing Sound takes effect without reloading
    /// the scene.
    /// </summary>
    void FixedUpdate()
    {
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            isSoundActive = true;
        }
        else
        {
            isSoundActive = false;
        }
    }

}
