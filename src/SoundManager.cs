/*
 * Plays indexed clips from sounds on this object's AudioSource while the saved Sound preference is
 * 1, and defaults that preference to 1 on first start.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{

    public AudioClip[] sounds;

    public bool isSoundActive;

    void Start()
    {
        PlayerPrefs.SetInt("Sound", PlayerPrefs.GetInt("Sound", 1));
        // This lets PlaySound work before the first FixedUpdate even if the preference is 0. After
        // that, FixedUpdate follows the preference.
        isSoundActive = true;
    }

    /// <summary>
    /// Stopping first cuts off any playing clip, and soundId must index into sounds.
    /// </summary>
    public void PlaySound(int soundId)
    {
        if (isSoundActive)
        {
            GetComponent<AudioSource>().Stop();
            GetComponent<AudioSource>().clip = sounds[soundId];
            GetComponent<AudioSource>().Play();
        }
    }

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
