/*
 * Counter-rotates this bone about z as the other foot rotates.
 */
using UnityEngine;

public class ReverseBone : MonoBehaviour {

    public Transform otherFoot;
    public float firstAngle;
    public float angle;

    void Start()
    {
        angle = transform.localEulerAngles.z;
        firstAngle = otherFoot.localEulerAngles.z;
    }

    void Update()
    {
        // If the foot goes from 30 to 40 degrees, changedAngle is -10, so this bone turns 10
        // degrees back from its start angle.
        float changedAngle = firstAngle - otherFoot.localEulerAngles.z;
        transform.localEulerAngles = new Vector3(0,0,angle + changedAngle);
    }
}
