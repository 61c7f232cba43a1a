/*
 * Fades this white sprite in while isActive is set and out otherwise, starting fully transparent.
 */
using UnityEngine;

public class ColorLerpController : MonoBehaviour {

    public bool isActive;

	// Use this for initialization
	void Start () {
        // Clears isActive every 1.5 seconds, so something must keep setting it to hold the sprite
        // visible.
        InvokeRepeating("Check", 1.5f, 1.5f);
        GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
	}
	
    void Check()
    {
        isActive = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (isActive) 
        {
            GetComponent<SpriteRenderer>().color = Color.Lerp(GetComponent<SpriteRenderer>().color, new Color(1,1,1,1), Time.deltaTime * 3); 
        }
        else
            GetComponent<SpriteRenderer>().color = Color.Lerp(GetComponent<SpriteRenderer>().color, new Color(1, 1, 1, 0), Time.deltaTime * 3); 
    }
}
