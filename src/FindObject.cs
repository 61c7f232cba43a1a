/*
 * Plays a grow-and-fade effect: it removes any ColorLerpController, resets the sprite to opaque
 * white, then eases toward 2.5 times the starting scale and zero alpha, destroying itself once
 * faded.
 */
using UnityEngine;

public class FindObject : MonoBehaviour
{
	public Vector3 targetScale;
    
	void Start()
	{
	    if(GetComponent<ColorLerpController>())
        {
            Destroy(GetComponent<ColorLerpController>());
            GetComponent<SpriteRenderer>().color = new Color(1,1,1,1);
        }
        targetScale = transform.localScale * 2.5f;
	}
    
	void Update()
	{
	    transform.localScale = Vector3.Lerp(transform.localScale,targetScale,Time.deltaTime * 0.7f);
        GetComponent<SpriteRenderer>().color = Color.Lerp(GetComponent<SpriteRenderer>().color,new Color(1,1,1,0),Time.deltaTime * 0.7f);
        // Alpha falls roughly as e^(-0.7t), so it drops below 0.1 after about 3.3 seconds.
        if(GetComponent<SpriteRenderer>().color.a < 0.1f)
        {
            Destroy(this.gameObject);
        }
	}
}
