using UnityEngine;

namespace Tiled2Unity
{
    // A layer containing zero or more TmxObjects
    public class ObjectLayer : Layer
    {
        // The tint color of objects contained in this layer
        public Color Color;
    }
}
