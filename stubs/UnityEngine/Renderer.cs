// Stand-in for the Unity engine (UnityEngine): Renderer, the drawn part of an object (holds its materials; material makes an own copy on first read, as Unity does, also in a copy made by Instantiate)
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material[] m_Materials = new Material[0];
        private int ownerId;

        public int sortingOrder;

        public bool enabled { get => m_Enabled; set => m_Enabled = value; }

        public Material sharedMaterial
        {
            get => m_Materials.Length > 0 ? m_Materials[0] : null;
            set
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                m_Materials[0] = value;
            }
        }

        public Material material
        {
            get
            {
                Own();
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                ownerId = GetInstanceID();
            }
        }

        public Material[] materials
        {
            get
            {
                Own();
                return (Material[])m_Materials.Clone();
            }
            set
            {
                m_Materials = (Material[])value.Clone();
                ownerId = GetInstanceID();
            }
        }

        // First read through material(s): this renderer's own instances replace the shared materials.
        private void Own()
        {
            if (ownerId == GetInstanceID())
                return;
            if (m_Materials.Length == 0) m_Materials = new Material[1];
            for (int i = 0; i < m_Materials.Length; i++)
            {
                Material m = m_Materials[i];
                m_Materials[i] = m != null ? new Material(m) { name = m.name + " (Instance)" } : new Material { name = "Default-Material (Instance)" };
            }
            ownerId = GetInstanceID();
        }
    }
}
