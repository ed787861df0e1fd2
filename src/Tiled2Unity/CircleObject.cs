/*
 * Empty subclass of TmxObject, adding no fields or behaviour.
 */
using UnityEngine;

namespace Tiled2Unity
{
    public class CircleObject : TmxObject
    {
    }
}
