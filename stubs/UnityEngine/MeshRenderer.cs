// Stand-in for the Unity engine (UnityEngine): MeshRenderer, draws the MeshFilter's mesh (draws nothing)
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
