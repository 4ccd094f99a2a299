using System.Collections;
using UnityEngine;
using Zenritix.Unity.GameObjects;

namespace Zenritix.Unity.Effect
{
    /// <summary>
    /// Plays pooled particle effects for a while and gives them back.
    /// </summary>
    public class EffectManager : SingletonScript<EffectManager>
    {
        /// <summary>
        /// Takes the named effect from the pools, places it under parent, plays its particles and
        /// releases it after duration seconds. The car mesh is not used: the stand-in particles
        /// have no mesh shape.
        /// </summary>
        public void PlayCollideBucketEffect(string effectName, Vector3 localPos, Vector3 euler, Transform parent, float duration, Mesh mesh)
        {
            GameObject effect = ResourcesMgr.Instance.GetObj(effectName);
            effect.transform.parent = parent;
            effect.transform.localPosition = localPos;
            effect.transform.localEulerAngles = euler;
            ParticleHelper.TurnParticles(effect, true);
            StartCoroutine(ReleaseLater(effect, duration));
        }

        private IEnumerator ReleaseLater(GameObject effect, float duration)
        {
            yield return new WaitForSeconds(duration);
            ResourcesMgr.Instance.ReleaseObj(effect);
        }
    }
}
