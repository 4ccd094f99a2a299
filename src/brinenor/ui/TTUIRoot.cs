using UnityEngine;

namespace brinenor.ui
{
    /// <summary>
    /// The UI root of the brinenor pages: the layers they are parented to and the UI camera.
    /// </summary>
    public class TTUIRoot : MonoBehaviour
    {
        public static TTUIRoot Instance;

        public Transform fixedRoot;
        public Transform popupRoot;
        public Transform normalRoot;
        public Camera uiCamera;

        void Awake()
        {
            Instance = this;
        }
    }
}
