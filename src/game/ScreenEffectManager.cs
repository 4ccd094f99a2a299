/*
 * Static switches that set the GrayScale effect on the main camera to fully gray or back to
 * normal. Each call looks the component up again through Camera.main.
 */
using UnityEngine;
using SdExtension.ScreenEffect;

namespace Game {
    public class ScreenEffectManager {

        private static GrayScale grayScale {
            get {
                return Camera.main.GetComponent<GrayScale>();
            }
        }
        public static void Gray() {
            grayScale.grayScaleAmount = 1;
        }
        public static void Normal() {
            grayScale.grayScaleAmount = 0;
        }

    }
}
