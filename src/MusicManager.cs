/*
 * Keeps background music playing while the saved Music preference is 1. It eases the volume toward
 * 1 in the Menu scene and toward 0.5 in other scenes. PlaySound can also swap in a clip from
 * musics by index.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{

    public AudioClip[] musics;

    public bool isMusicActive;

    public float targetVolume;

    // Use this for initialization
    void Start()
    {
    }

    public void PlaySound(int soundId)
    {
        if (isMusicActive)
        {
            GetComponent<AudioSource>().Stop();
            GetComponent<AudioSource>().clip = musics[soundId];
            GetComponent<AudioSource>().Play();
        }
    }

    void FixedUpdate()
    {
        // Each step closes a fraction of the gap to targetVolume, so a scene change fades the
        // volume instead of jumping. The target is set below, so it applies from the next step.
        GetComponent<AudioSource>().volume = Mathf.Lerp(GetComponent<AudioSource>().volume, targetVolume, Time.deltaTime);
        if (Application.loadedLevelName == "Menu")
        {
            targetVolume = 1f;
        }
        else
        {
            targetVolume = 0.5f;
        }

        if (PlayerPrefs.GetInt("Music") == 1)
        {
            // Restarts the current clip whenever it has stopped, so the music loops while the
            // preference stays 1.
            if (!GetComponent<AudioSource>().isPlaying)
            {
                GetComponent<AudioSource>().Play();
            }
            isMusicActive = true;
        }
        else
        {
            isMusicActive = false;
        }
    }

}
