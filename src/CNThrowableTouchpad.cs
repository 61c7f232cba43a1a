/*
 * Gives the touchpad momentum: after the base frame update, the axis value is scaled by SpeedDecay
 * and reported every frame, until it is small enough to snap to zero.
 */
using UnityEngine;

public class CNThrowableTouchpad : CNTouchpad {

    [SerializeField, HideInInspector]
    private float _speedDecay = 0.9f;
    
    public float SpeedDecay
    {
        get
        {
            return _speedDecay;
        }
        set
        {
            _speedDecay = value;
        }
    }
    
    protected override void ResetControlState()
    {
        IsCurrentlyTweaking = false;
        OnFingerLifted();
    }
    
    protected override void Update()
    {
        base.Update();

        // The test uses squared length, so it stops near length 0.0316; starting from length 1
        // with decay 0.9, that takes 33 frames.
        if (CurrentAxisValues.sqrMagnitude <= 0.001f)
        {
            CurrentAxisValues = Vector2.zero;
            return;
        }

        CurrentAxisValues = CurrentAxisValues * SpeedDecay;
        OnControllerMoved(CurrentAxisValues);
    }
}
