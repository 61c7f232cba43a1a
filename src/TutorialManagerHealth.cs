/*
 * Shows a one-time health tutorial that pauses the game. The seen flag is saved as soon as the
 * panel opens, so later calls only mute the audio source under S&M when it exists.
 */
using UnityEngine;

public class TutorialManagerHealth : MonoBehaviour
{
    public GameObject healthTutorialPanel;
    public void ShowHealthTutorial()
    {
        if (GameObject.Find("S&M"))
        {
            GameObject.Find("S&M").transform.GetChild(2).GetComponent<AudioSource>().volume = 0.0f;
        }

        if (PlayerPrefs.GetInt("HealthTutorial") == 0)
        {
            Time.timeScale = 0;
            healthTutorialPanel.SetActive(true);
            PlayerPrefs.SetInt("HealthTutorial", 1);
        }
    }

    public void CloseHealthTutorial()
    {
        // Resumes the time that ShowHealthTutorial paused.
        Time.timeScale = 1.0f;
        healthTutorialPanel.SetActive(false);
        PlayerPrefs.SetInt("HealthTutorial", 1);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
