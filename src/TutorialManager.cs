/*
 * Runs a first-play tutorial indexed by step. StartBaseTutorial resets the step and, unless the
 * saved BaseTutorial flag is set, calls SetTutorialEvents to show the current step. At step 0 the
 * game is paused, otherCamera is hidden and panel1 is shown. TutorialDone then resumes time, hides
 * the panel, saves the flag, notifies MapGenerator on Main Camera and advances the step.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    public int tutorialIndex;
    public GameObject panel1;
    public GameObject panel2;
    public GameObject panel3;
    public GameObject otherCamera;
    public void StartBaseTutorial()
    {
        tutorialIndex = 0;
        // GetInt returns 0 when the key was never saved, so a fresh install sees the tutorial.
        if(PlayerPrefs.GetInt("BaseTutorial") == 0)
        {
            SetTutorialEvents();
        }
    }

   public void OpenCNControls()
    {
        otherCamera.gameObject.SetActive(true);
    }

    public void TutorialDone()
    {
        Time.timeScale = 1.0f;

        if (tutorialIndex == 0)
        {
            //disable the panel 1
            panel1.gameObject.SetActive(false);
            PlayerPrefs.SetInt("BaseTutorial", 1);

            GameObject.Find("Main Camera").GetComponent<MapGenerator>().TutorialDone();
        }
       else if(tutorialIndex == 1)
        {
          
            
        }

        tutorialIndex++;
    }

    public void SetTutorialEvents()
    {
        if(GameObject.Find("S&M"))
        {
            GameObject.Find("S&M").transform.GetChild(2).GetComponent<AudioSource>().volume = 0.0f;
        }

        if (tutorialIndex == 0)
        {
            Time.timeScale = 0;
            otherCamera.gameObject.SetActive(false);
            panel1.gameObject.SetActive(true);
            // stop the game
           
        }
        else if (tutorialIndex == 1)
        {
            

        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
