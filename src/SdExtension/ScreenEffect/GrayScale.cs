/*
 * Camera image effect that, while a shader is assigned, blits each rendered frame through a lazily
 * created material and passes grayScaleAmount as _GrayAmount. With no shader, the frame is copied
 * unchanged. Start switches the component off when image effects or the shader are not supported.
 * OnDisable destroys the material, so the next render builds a new one.
 */
using UnityEngine;

namespace SdExtension.ScreenEffect {
    public class GrayScale : MonoBehaviour {

        private Material CustomMaterial;
        public Shader CustomShader;
        public float grayScaleAmount = 1.0f;

        void OnDisable() {
            if (CustomMaterial != null) {
                DestroyImmediate(CustomMaterial);
            }
        }
        void OnRenderImage(RenderTexture srcTexture, RenderTexture dstTexture) {
            if (CustomShader != null) {
                material.SetFloat("_GrayAmount", grayScaleAmount);
                Graphics.Blit(srcTexture, dstTexture, material);
            }
            else {
                Graphics.Blit(srcTexture, dstTexture);
            }
        }

        void Start() {
            if (!SystemInfo.supportsImageEffects) {
                enabled = false;
                return;
            }
            if (CustomShader != null) {
                if (!CustomShader.isSupported) {
                    enabled = false;
                    return;
                }
            }
        }

        void Update() {
            // Values set from outside, such as 2 or -1, are clamped into 0 to 1 before the next
            // render.
            grayScaleAmount = Mathf.Clamp(grayScaleAmount, 0f, 1f);
        }

        /// <summary>
        /// Built on first use from CustomShader. The hide flags keep it out of the hierarchy and
        /// unsaved in the editor.
        /// </summary>
        Material material {
            get {
                if (CustomMaterial == null) {
                    CustomMaterial = new Material(CustomShader);
                    CustomMaterial.hideFlags = HideFlags.HideInHierarchy | HideFlags.DontSaveInEditor | HideFlags.NotEditable;
                }
                return CustomMaterial;
            }
        }
    }
}
