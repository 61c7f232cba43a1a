/*
 * Contract for ripple creation and destruction callbacks plus ripple data.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MaterialUI
{
    public interface IRippleCreator
    {
        void OnCreateRipple();

        void OnDestroyRipple();

        RippleData rippleData { get; }
    }
}
