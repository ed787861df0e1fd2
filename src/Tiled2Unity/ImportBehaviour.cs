/*
 * Marks an object meant to be imported from the Tiled2Unity XML at Tiled2UnityXmlPath; at runtime
 * its only action is to complain while it is still present.
 */
namespace Tiled2Unity
{
    using UnityEngine;

    //-----------------------------------------------------------------------------
    // Add this component to your object that you also attach a Tiled2Unity Import pipeline script to.
    // It will import the Tiled Map during OnPostprocessAllAssets (which may occur after a pipeline script).
    //-----------------------------------------------------------------------------
    public class ImportBehaviour : MonoBehaviour
    {
        // The relative path of the Tiled2Unity.xml file related to the project.
        public string Tiled2UnityXmlPath = string.Empty;

        // The version of the exporter when this GameObjectg was first imported.
        // This is really for informational purposes only.
        public string ExporterTiled2UnityVersion = "tiled2unity.version.not.set";

        // No interesting functions here
        void Update()
        {
            // Update runs every frame, so this error, naming the XML path and the object, repeats
            // each frame until the object is removed.
            Debug.LogError(string.Format("ImportBehaviour based on '{0}' left in scene after importing. Check if import was successful and remove this object from scene {1}", 
                Tiled2UnityXmlPath,
                this.gameObject.name));
        }
    }
}
