// Stand-in for the CN Controls touch-controls library (not the library itself): the base of the
// game's touchpads. A control captures a finger that begins inside its touch zone, follows it while
// it is down and resets when it lifts.
using System;
using UnityEngine;

public abstract class CNAbstractController : MonoBehaviour
{
    /// <summary>
    /// Width and height, in world units of the parent camera, of the zone around this control
    /// where a finger must begin to be captured.
    /// </summary>
    public Vector2 touchZoneSize = new Vector2(4, 4);

    private int capturedFingerId;

    public event Action<Vector2, CNAbstractController> ControllerMovedEvent;
    public event Action<CNAbstractController> FingerLiftedEvent;

    public Vector2 CurrentAxisValues { get; protected set; }

    public bool IsCurrentlyTweaking { get; protected set; }

    /// <summary>
    /// The nearest camera up the hierarchy, through which screen points become world points.
    /// </summary>
    public Camera ParentCamera
    {
        get
        {
            Camera camera = null;
            for (Transform t = transform; camera == null && t != null; t = t.parent)
            {
                camera = t.GetComponent<Camera>();
            }
            return camera;
        }
    }

    /// <summary>
    /// "Horizontal" gives x and "Vertical" gives y of the current axis values.
    /// </summary>
    public float GetAxis(string axisName)
    {
        return axisName == "Horizontal" ? CurrentAxisValues.x : axisName == "Vertical" ? CurrentAxisValues.y : 0;
    }

    /// <summary>
    /// While a finger is captured: follows it, or resets once it has lifted. True while tweaking.
    /// </summary>
    protected bool TweakIfNeeded()
    {
        if (!IsCurrentlyTweaking)
        {
            return false;
        }
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            if (touch.fingerId == capturedFingerId && touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
            {
                TweakControl(touch.position);
                return true;
            }
        }
        ResetControlState();
        return true;
    }

    /// <summary>
    /// Captures a finger that has just begun inside the touch zone.
    /// </summary>
    protected bool IsTouchCaptured(out Touch capturedTouch)
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            Vector3 point = ParentCamera.ScreenToWorldPoint(touch.position);
            Vector3 centre = transform.position;
            if (touch.phase == TouchPhase.Began && Math.Abs(point.x - centre.x) <= touchZoneSize.x / 2 && Math.Abs(point.y - centre.y) <= touchZoneSize.y / 2)
            {
                capturedFingerId = touch.fingerId;
                IsCurrentlyTweaking = true;
                capturedTouch = touch;
                return true;
            }
        }
        capturedTouch = default(Touch);
        return false;
    }

    protected abstract void TweakControl(Vector2 touchPosition);

    protected virtual void ResetControlState()
    {
        IsCurrentlyTweaking = false;
        CurrentAxisValues = Vector2.zero;
        OnFingerLifted();
    }

    protected void OnControllerMoved(Vector2 input)
    {
        ControllerMovedEvent?.Invoke(input, this);
    }

    protected void OnFingerLifted()
    {
        FingerLiftedEvent?.Invoke(this);
    }
}
