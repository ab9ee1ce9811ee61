// Stands in for Unity's physics types (Rigidbody, colliders, rays, Physics queries): no simulation, queries hit nothing.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public void AddForce(Vector3 force) { }
        public void AddTorque(Vector3 torque) { }
    }

    public class SphereCollider : Component
    {
        public float radius { get; set; } = 0.5f;
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction) { }
    }

    public struct RaycastHit
    {
        public Transform transform { get; set; }
    }

    public static class Physics
    {
        /// <summary>
        /// This always gives an empty array, whatever the ray or mask; Unity returns every collider
        /// hit.
        /// </summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) => new RaycastHit[0];
    }
}
