using UnityEngine;

namespace Tiled2Unity
{
    // A layer containing tiles that make up the level
    public class TileLayer : Layer
    {
    }
}
