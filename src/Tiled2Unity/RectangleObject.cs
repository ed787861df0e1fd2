/*
 * Empty TmxObject subclass with no fields or methods added.
 */
using UnityEngine;

namespace Tiled2Unity
{
    public class RectangleObject : TmxObject
    {
    }
}
