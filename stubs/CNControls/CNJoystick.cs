// Stand-in for the CN Controls touch-controls library (not the library itself): the joystick. The
// finger's offset from the stick's base, over dragRadius, gives the axis values, up to length 1.
using UnityEngine;

public class CNJoystick : CNAbstractController
{
    /// <summary>
    /// How far, in world units, the finger moves from the base for a full push.
    /// </summary>
    public float dragRadius = 1;

    void Update()
    {
        if (TweakIfNeeded())
        {
            return;
        }
        Touch finger;
        if (IsTouchCaptured(out finger))
        {
            TweakControl(finger.position);
        }
    }

    protected override void TweakControl(Vector2 touchPosition)
    {
        Vector2 offset = (Vector2)(ParentCamera.ScreenToWorldPoint(touchPosition) - transform.position) / dragRadius;
        if (offset.sqrMagnitude > 1)
        {
            offset = offset / (float)System.Math.Sqrt(offset.sqrMagnitude);
        }
        CurrentAxisValues = offset;
        OnControllerMoved(offset);
    }
}
