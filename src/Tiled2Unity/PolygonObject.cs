/*
 * Empty TmxObject subclass that declares no members of its own.
 */
using UnityEngine;

namespace Tiled2Unity
{
    public class PolygonObject : TmxObject
    {
    }
}
