/*
 * A PropertyAttribute whose constructor stores the passed callback names unchanged, for code that
 * reads callbackNames.
 */
using UnityEngine;

namespace MaterialUI
{
    public class ObserveAttribute : PropertyAttribute
    {
        public string[] callbackNames;

        public ObserveAttribute(params string[] callbackNames)
        {
            this.callbackNames = callbackNames;
        }
    }
}
