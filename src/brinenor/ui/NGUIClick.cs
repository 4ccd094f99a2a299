using System;
using UnityEngine;

namespace brinenor.ui
{
    /// <summary>
    /// Passes NGUI's click on its object to onOriginClick.
    /// </summary>
    public class NGUIClick : MonoBehaviour
    {
        public Action<GameObject> onOriginClick;

        void OnClick()
        {
            if (onOriginClick != null)
                onOriginClick(gameObject);
        }
    }
}
