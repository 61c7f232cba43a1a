/*
 * Turns finger drags into a per-frame direction. Each frame, either TweakControl handles an active
 * touch, or the captured touch's world position is stored as the starting point. TweakControl
 * measures movement against that stored point and then replaces it, so each report covers one
 * frame's motion.
 */
using UnityEngine;

public class CNTouchpad : CNAbstractController {

    [SerializeField, HideInInspector]
    private bool _isAlwaysNormalized = true;

    public bool IsAlwaysNormalized
    {
        get
        {
            return _isAlwaysNormalized;
        }
        set
        {
            _isAlwaysNormalized = value;
        }
    }

    public Vector3 PreviousPosition { get; set; }

    /// <summary>
    /// Update is called every frame, if the MonoBehaviour is enabled.
    /// </summary>
    protected virtual void Update()
    {
        if (TweakIfNeeded())
        {
            return;
        }

        Touch finger;
        if (!IsTouchCaptured(out finger))
        {
            return;
        }

        PreviousPosition = ParentCamera.ScreenToWorldPoint(finger.position);
    }

    protected override void TweakControl(Vector2 touchPosition)
    {
        var newPos = ParentCamera.ScreenToWorldPoint(touchPosition);
        var desiredVector = newPos - PreviousPosition;

        // Example: previous (1,2,0) and new (4,6,0) give (3,4,0), which becomes (0.6,0.8,0) when
        // normalized.
        if (IsAlwaysNormalized)
        {
            desiredVector.Normalize();
        }

        CurrentAxisValues = desiredVector;
        OnControllerMoved(desiredVector);

        PreviousPosition = newPos;
    }
}
