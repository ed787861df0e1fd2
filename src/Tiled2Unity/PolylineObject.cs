/*
 * Empty TmxObject subclass; all its data comes from TmxObject.
 */
using UnityEngine;

namespace Tiled2Unity
{
    public class PolylineObject : TmxObject
    {
    }
}
