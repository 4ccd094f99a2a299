// Stand-in for the Unity engine (UnityEngine): MeshFilter, the mesh of a renderer (mesh gives an own copy on first read, as Unity does)
namespace UnityEngine
{
    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        private int ownerId;

        public Mesh mesh
        {
            get
            {
                if (ownerId != GetInstanceID() || sharedMesh == null)
                {
                    sharedMesh = sharedMesh != null ? sharedMesh.Copy() : new Mesh();
                    ownerId = GetInstanceID();
                }
                return sharedMesh;
            }
            set
            {
                sharedMesh = value;
                ownerId = GetInstanceID();
            }
        }
    }
}
