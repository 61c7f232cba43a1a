/*
 * Marks nearby tagged 2D colliders by setting the isActive flag on their ColorLerpController. In
 * cursor mode it checks a radius of 1 for the Diamond, Gold and Map tags. Otherwise it checks a
 * radius of 7.5, for Diamond only when isRadar is set or for Gold only when it is not. In that
 * non-cursor mode it also spins, pulses in scale and fades in and out. The pulse and the fade each
 * flip their flag at a bound, so they keep going back and forth every frame.
 */
using UnityEngine;

public class HelmetAnimator : MonoBehaviour
{

    public bool isCursor;

    public bool isRadar;

    private Vector3 targetScale;

    /// <summary>
    /// The pulse moves the scale between this starting scale and 1.2 times it.
    /// </summary>
    private Vector3 firstScale;

    public bool scaleFlag;

    public bool opacityFlag;

    private void Start()
    {
        scaleFlag = true;
        opacityFlag = true;
        firstScale = this.transform.localScale;
        // For example, a starting scale of (1,1,1) gives a target of (1.2,1.2,1.2).
        targetScale = this.transform.localScale * 1.2f;
    }

    /// <summary>
    /// Draws a radius of 0.5 in the editor, which matches neither detection radius of 1 or 7.5.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, 0.5f);
    }

    void Update()
    {

        if (isCursor)
        {
            // OverlapCircleAll returns every 2D collider touching the circle, and each tagged hit
            // must carry a ColorLerpController.
            Collider2D[] colliders = Physics2D.OverlapCircleAll(this.transform.position, 1f);

            for (int i = 0; i < colliders.Length; i++)
            {
                if (colliders[i].gameObject.tag == "Diamond")
                {
                    colliders[i].gameObject.GetComponent<ColorLerpController>().isActive = true;
                }
                else if (colliders[i].gameObject.tag == "Gold")
                {
                    colliders[i].gameObject.GetComponent<ColorLerpController>().isActive = true;
                }
                else if (colliders[i].gameObject.tag == "Map")
                {
                    colliders[i].gameObject.GetComponent<ColorLerpController>().isActive = true;
                }
            }
        }
        else
        {
            Collider2D[] colliders = Physics2D.OverlapCircleAll(this.transform.position, 7.5f);

            for (int i = 0; i < colliders.Length; i++)
            {
                if (isRadar)
                {
                    if (colliders[i].gameObject.tag == "Diamond")
                    {
                        colliders[i].gameObject.GetComponent<ColorLerpController>().isActive = true;
                    }
                }
                else
                {
                    if (colliders[i].gameObject.tag == "Gold")
                    {
                        colliders[i].gameObject.GetComponent<ColorLerpController>().isActive = true;
                    }
                }

            }


            // Scaling the angle by Time.deltaTime keeps the turn rate independent of frame rate.
            this.transform.RotateAround(Vector3.forward, Time.deltaTime * 0.2f);
            Debug.Log(Vector3.Distance(this.transform.localScale, firstScale));
            if (scaleFlag)
            {
                if (Vector3.Distance(this.transform.localScale, targetScale) > 0.001f)
                {
                    // MoveTowards advances 0.01 units per second. From (1,1,1) to (1.2,1.2,1.2)
                    // the distance is about 0.35, so one leg takes roughly 35 seconds.
                    this.transform.localScale = Vector3.MoveTowards(this.transform.localScale, targetScale, Time.deltaTime * 0.01f);
                }
                else
                {
                    scaleFlag = false;
                }
            }
            else
            {
                if (Vector3.Distance(this.transform.localScale, firstScale) > 0.001f)
                {
                    this.transform.localScale = Vector3.MoveTowards(this.transform.localScale, firstScale, Time.deltaTime * 0.01f);
                }
                else
                {
                    scaleFlag = true;
                }
            }

            // Alpha is lerped toward 0.7 until it passes 0.6, then toward 0.1 until it falls to
            // 0.2. Aiming past each threshold lets Lerp, which slows near its target, still cross
            // it.
            if (opacityFlag)
            {
                if (this.GetComponent<SpriteRenderer>().color.a < 0.6f)
                {
                    this.GetComponent<SpriteRenderer>().color = Color.Lerp(this.GetComponent<SpriteRenderer>().color, new Color(this.GetComponent<SpriteRenderer>().color.r, this.GetComponent<SpriteRenderer>().color.g, this.GetComponent<SpriteRenderer>().color.b, 0.7f), Time.deltaTime * 2);
                }
                else
                {
                    opacityFlag = false;
                }
            }
            else
            {
                if (this.GetComponent<SpriteRenderer>().color.a > 0.2f)
                {
                    this.GetComponent<SpriteRenderer>().color = Color.Lerp(this.GetComponent<SpriteRenderer>().color, new Color(this.GetComponent<SpriteRenderer>().color.r, this.GetComponent<SpriteRenderer>().color.g, this.GetComponent<SpriteRenderer>().color.b, 0.1f), Time.deltaTime * 2);
                }
                else
                {
                    opacityFlag = true;
                }
            }
        }
    }
}
