/*
 * Plays indexed clips from sounds on this object's AudioSource while the saved Sound preference is
 * 1. An instance marked isDigging is silenced in the Menu and Store scenes.
 */
using UnityEngine;

public class OtherSounds : MonoBehaviour
{

    public AudioClip[] sounds;

    public bool isSoundActive, isDigging;

    void Start()
    {
        // Caps the frame rate at 60 and writes Sound as 1 when no choice is saved yet.
        Application.targetFrameRate = 60;
        PlayerPrefs.SetInt("Sound", PlayerPrefs.GetInt("Sound", 1));
    }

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
        if (isDigging)
        {
            // This only lowers the volume, and nothing in this class raises it again afterwards.
            if (Application.loadedLevelName == "Menu" || Application.loadedLevelName == "Store")
            {
                GetComponent<AudioSource>().volume = 0f;
            }
        }
        // Checked every physics step, so toggling the preference affects the next PlaySound call.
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
