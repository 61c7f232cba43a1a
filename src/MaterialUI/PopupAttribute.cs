/*
 * A PropertyAttribute that stores its constructor arguments, of any type, as list.
 */
using UnityEngine;

namespace MaterialUI
{
    public class PopupAttribute : PropertyAttribute
    {
        public object[] list;

        public PopupAttribute(params object[] list)
        {
            this.list = list;
        }
    }
}
