/*
 * Attaches a command buffer to a directional light that runs after the screen-space shadow mask is
 * built and publishes the active render target as a global texture for shaders. The buffer is
 * added on enable and removed on disable, including in edit mode.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace StylizedWaterShader
{
    /// <summary>
    /// Main directional light shadow caster. Copies shadow-map from the directional light into a commandbuffer texture called "_ShadowMask".
    /// </summary>
    [RequireComponent(typeof(Light))]
    [ExecuteInEditMode]
    public class StylizedWaterShadowCaster : MonoBehaviour {

        private CommandBuffer cmd;
        public Light dirLight;

        void OnEnable()
        {
            if (!dirLight)
            {
                dirLight = GetComponent<Light>();
            }

            // Adds nothing when any buffer already sits at this light event, so repeated enables
            // do not stack copies.
            if (dirLight && dirLight.GetCommandBuffers(LightEvent.AfterScreenspaceMask).Length < 1)
            {
                cmd = new CommandBuffer();
                cmd.name = "Water Shadow Mask";
                cmd.SetGlobalTexture("_ShadowMask", new RenderTargetIdentifier(BuiltinRenderTextureType.CurrentActive));
                dirLight.AddCommandBuffer(LightEvent.AfterScreenspaceMask, cmd);
            }
        }

        private void OnDisable()
        {
            if (dirLight && cmd != null)
            {
                dirLight.RemoveCommandBuffer(LightEvent.AfterScreenspaceMask, cmd);
            }
        }
    }
}
