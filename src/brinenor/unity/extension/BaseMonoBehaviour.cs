/*
 * Base component that stores its transform and gameObject references on first access, so later
 * reads of cachedTransform and cachedGameObject return the stored reference.
 */
using UnityEngine;

namespace brinenor.unity.extension
{
    public class BaseMonoBehaviour : MonoBehaviour
    {
        private Transform mTransform;
        private GameObject mGameObject;

        public Transform cachedTransform
        {
            get
            {
                if (mTransform == null)
                {
                    mTransform = transform;
                }
                return mTransform;
            }
        }

        public GameObject cachedGameObject
        {
            get
            {
                if (mGameObject == null)
                {
                    mGameObject = gameObject;
                }
                return mGameObject;
            }
        }
    }
}
