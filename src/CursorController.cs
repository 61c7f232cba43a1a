/*
 * Tracks the player's height on a UI cursor: player y 3.4 maps to 220, and each unit higher adds
 * 5.5.
 */
using UnityEngine;

public class CursorController : MonoBehaviour {

    public GameObject cursorImage;
    public GameObject player;

    void FixedUpdate()
    {
        var heightAboveStart = player.transform.position.y - 3.4f;
        cursorImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(11.2f, heightAboveStart * 5.5f + 220); 
    }
}
