/*
 * Stores the sound and music settings in PlayerPrefs and shows them on two buttons, writes default
 * keys on first launch, and opens scenes. Awake writes the defaults before Start reads them. Start
 * logs the screen to the GAv3 analytics object, restores timeScale and syncs both buttons. Each
 * toggle plays a click through the S&M object when it is present, flips its key and re-runs its
 * check.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuController : MonoBehaviour
{
    public GameObject soundButton,musicButton;
    public bool isSoundActive, isMusicActive;
    
    public GoogleAnalyticsV3 googleAnalytics;
    
    void Awake()
    {
        // First reads 0 until it is set, so these defaults are written only once, on the first
        // launch.
        if(PlayerPrefs.GetInt("First") == 0)
        {
            PlayerPrefs.SetInt("Music",1);
            PlayerPrefs.SetInt("Sound",1);
            PlayerPrefs.SetInt("First",1);
            PlayerPrefs.SetInt("Boyo", 1);
            PlayerPrefs.SetString("Unit","Boyo");
        }
    }
    
    void Start()
    {
        googleAnalytics = GameObject.Find("GAv3").GetComponent<GoogleAnalyticsV3> ();
        googleAnalytics.LogScreen ("GamePlay");
        
        // timeScale is global and survives scene loads, so a pause left by another scene, such as
        // the tutorial pause in MapGenerator, ends here.
        Time.timeScale = 1;
        
        CheckSound();
        CheckMusic();
    }
    
    public void SetTutorialEvents()
    {
        // MapGenerator.Start reads Info and skips the tutorial panel when it is 1.
        PlayerPrefs.SetInt("Info", 1);
    }
    
    void CheckSound()
    {
        if(PlayerPrefs.GetInt("Sound") == 1)
        {
            isSoundActive = true;
            // Child 0 of each button is shown only while its option is off.
            soundButton.transform.GetChild(0).gameObject.SetActive(false);
        }
        else
        {
            isSoundActive = false;
            soundButton.transform.GetChild(0).gameObject.SetActive(true);
        }
    }
    
    public void ChangeSound()
    {
        if(GameObject.Find("S&M") != null)
        {
            GameObject.Find("S&M").transform.GetChild(3).GetComponent<OtherSounds>().PlaySound(0);
        }
        // Any stored value other than 1 toggles to 1.
        if(PlayerPrefs.GetInt("Sound") == 1)
        {
            PlayerPrefs.SetInt("Sound", 0);
        }
        else
        {
            PlayerPrefs.SetInt("Sound", 1);
        }
        CheckSound();
    }

    void CheckMusic()
    {
        if(PlayerPrefs.GetInt("Music") == 1)
        {
            isMusicActive = true;
            musicButton.transform.GetChild(0).gameObject.SetActive(false);
        }
        else
        {
            // Turning music off also stops the AudioSource on child 0 of S&M.
            if(GameObject.Find("S&M") != null)
            {
                GameObject.Find("S&M").transform.GetChild(0).GetComponent<AudioSource>().Stop();
            }
            isMusicActive = false;
            musicButton.transform.GetChild(0).gameObject.SetActive(true);
        }
    }
    
    public void ChangeMusic()
    {
        if(GameObject.Find("S&M") != null)
        {
            GameObject.Find("S&M").transform.GetChild(3).GetComponent<OtherSounds>().PlaySound(0);
        }
        if(PlayerPrefs.GetInt("Music") == 1)
        {
            PlayerPrefs.SetInt("Music", 0);
        }
        else
        {
            PlayerPrefs.SetInt("Music", 1);
        }
        CheckMusic();
    }
    
    void Update()
    {

    }

    public void PlayButton()
    {

    }

    public void BackButton()
    {

    }

    public void OpenScene(string levelName)
    {
        if(GameObject.Find("S&M") != null)
        {
            GameObject.Find("S&M").transform.GetChild(3).GetComponent<OtherSounds>().PlaySound(0);
        }
        // Uses the LoadingCanvas loader when one is in the scene; otherwise the level loads
        // directly.
        if(GameObject.Find("LoadingCanvas"))
        {
            GameObject.Find("LoadingCanvas").GetComponent<LoadingScreenScript>().LoadScene(levelName);
        }
        else
        {
            Application.LoadLevel(levelName);
        }
    }
}
