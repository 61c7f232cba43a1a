/*
 * LoadScene pauses the game and shows the first child. It then runs a coroutine that fills a bar
 * and slides a cursor over lerpingTime real seconds, then restores the time scale and loads the
 * named level.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LoadingScreenScript : MonoBehaviour
{
    public float totalWidth;
    public float timer;
    public Image filledImage;
    public GameObject loadingCursor;
    public bool anim;
    public float startTime;
    public float lerpingTime;

    void Start()
    {

    }

    void Update()
    {

    }

    public void LoadScene(string targetLevel)
    {
        // Real time is used below because a timeScale of 0 freezes scaled time.
        Time.timeScale = 0;
        transform.GetChild(0).gameObject.SetActive(true);
        startTime = Time.realtimeSinceStartup;
        anim = true;
        StartCoroutine(TimeIndependentLerp(targetLevel));
    }

    IEnumerator TimeIndependentLerp(string targetLevel)
    {
        while(anim)
        {
            Debug.Log("hi");
            timer = (Time.realtimeSinceStartup - startTime) / lerpingTime;
            filledImage.fillAmount = timer;
            // Maps timer 0..1 to x from -142 to 142; at timer 0.5 the cursor sits at 0.
            loadingCursor.GetComponent<RectTransform>().anchoredPosition = new Vector2(timer * 284 - 142, 0);

            if (Time.realtimeSinceStartup - startTime >= lerpingTime)
            {
                startTime = Time.realtimeSinceStartup;
                Debug.Log("hi2");
                Time.timeScale = 1;
                Application.LoadLevel(targetLevel);
            }
            yield return 0;
        }     
    }
}
