/*
 * On Awake, sets the material's _Color to white with InitialOpacity as alpha, skipping an opacity
 * of 1 and materials lacking that property.
 */
using UnityEngine;

namespace Tiled2Unity
{
    public class TiledInitialShaderProperties : MonoBehaviour
    {
        [Range(0.0f, 1.0f)]
        public float InitialOpacity = 1.0f;

        void Awake()
        {
            MeshRenderer mr = this.gameObject.GetComponent<MeshRenderer>();
            if (this.InitialOpacity != 1.0f && mr.material.HasProperty("_Color"))
            {
                mr.material.SetColor("_Color", new Color(1.0f, 1.0f, 1.0f, this.InitialOpacity));
            }
        }
    }
}
