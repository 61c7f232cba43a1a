/*
 * Whether image data comes from a sprite or a vector image.
 */
using UnityEngine;

namespace MaterialUI
{
    public enum ImageDataType
    {
        Sprite,
        VectorImage
    }
}
