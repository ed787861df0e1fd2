using UnityEngine;

namespace Tiled2Unity
{
    // Base class for Layers
    public abstract class Layer : MonoBehaviour
    {
        // The offset of of the layer relative to the map
        public Vector2 Offset;
    }
}
