/*
 * Once isActive is set, floats this UI text toward a point one unit above its starting position at
 * one unit per second, fading it toward transparent white, and destroys the object on arrival.
 */
using UnityEngine;

public class FadeOutDestroy : MonoBehaviour {

    public bool isActive;

    public Vector3 targetPos;

    public float marginY;
    void Start()
    {
        marginY = 1f;
        targetPos = new Vector3(transform.position.x, transform.position.y + marginY, transform.position.z);
        
    }

    void FixedUpdate()
    {
        
        if (isActive)
        {
            // Being within 0.1 of the target counts as arrived.
            if (Vector3.Distance(transform.position, targetPos) > 0.1f)
            {
                transform.position = Vector3.MoveTowards(transform.position, targetPos, Time.deltaTime * 1f);
            }
            else
                Destroy(gameObject);
            GetComponent<UnityEngine.UI.Text>().color = Color.Lerp(GetComponent<UnityEngine.UI.Text>().color, new Color(1, 1, 1, 0), Time.deltaTime * 0.2f); 
        }
    }
}
