using UnityEngine;

namespace Tiled2Unity
{
    // A Group Layer is a container of zero or more ObjectLayers and TileLayers
    public class GroupLayer : Layer
    {
    }
}
