/*
 * Keeps the GameObject carrying this component alive across scene loads.
 */
using UnityEngine;

namespace SdExtension.UnityExtension
{
    public class DontDestoryGameObject : MonoBehaviour
    {
        void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }
    }
}
