/*
 * Shows the mesh only during its own slice of a repeating cycle. The timer advances each frame and
 * wraps by TotalAnimationTime, and the renderer is enabled between StartTime and StartTime plus
 * Duration.
 */
using UnityEngine;

namespace Tiled2Unity
{
    // This is a non-destructive animator.
    // - You get the most control from write your own animator.
    // - This script is not a silver bullet solution for frame animation of Tiled sprites.
    // - You can change this script or use it as a starting point for your own implementation.
    // - If you only have a few tiles that represent your level and are desperate you can animate all the tiles in a single level (all the chunks)
    // - But there is a HUGE waste in that you are basically rendering the same frame of a tile over and over again
    public class TileAnimator : MonoBehaviour
    {
        // Tiles that mark the start of an animation need to set the Start, Duration, and Total time.
        public float StartTime = -1.0f;
        public float Duration = -1.0f;
        public float TotalAnimationTime = -1.0f;

        // internal
        float timer;
        MeshRenderer meshRenderer;

        void Awake()
        {
            // Cached in Awake so that Update never has to look it up.
            this.meshRenderer = this.GetComponent<MeshRenderer>();
        }

        void Start()
        {
            this.timer = 0.0f;
        }

        void Update()
        {
            this.timer += Time.deltaTime;
            // Wrapping subtracts whole cycles: with a total of 0.6, a timer of 1.3 becomes 0.1.
            while (this.timer > this.TotalAnimationTime)
            {
                this.timer -= this.TotalAnimationTime;
            }

            // With a StartTime of 0.2 and a Duration of 0.2, the mesh shows from timer 0.2 up to
            // just under 0.4.
            bool bIsVisible = this.timer >= this.StartTime && this.timer < (this.StartTime + this.Duration);
            this.meshRenderer.enabled = bIsVisible;
        }
    }
}
