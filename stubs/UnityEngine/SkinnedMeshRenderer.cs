// Stand-in for the Unity engine (UnityEngine): SkinnedMeshRenderer, a renderer of a skinned mesh (draws nothing)
namespace UnityEngine
{
    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;
        public Transform[] bones = new Transform[0];
    }
}
