// Stand-in for the Unity engine (UnityEngine): Rigidbody, marks a body for trigger checks (no forces, no gravity applied)
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public bool useGravity { get; set; } = true;
    }
}
