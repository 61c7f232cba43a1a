/*
 * Fills a loading bar over two seconds and slides a cursor along it from x -110 to 110.
 */
using UnityEngine;

public class LoadingScreen : MonoBehaviour {

    public float totalWidth;

    public float timer;

    public UnityEngine.UI.Image filledImage;

    public GameObject loadingCursor;
	// Update is called once per frame
    void Update()
    {
        if (timer < 2) 
        {
            timer += Time.deltaTime; 
        }

        filledImage.fillAmount = timer / 2;
        // A timer of 1 gives fill 0.5 and cursor x 0.
        loadingCursor.GetComponent<RectTransform>().anchoredPosition = new Vector2((timer / 2) * 220 - 110, 0);
    }
}
