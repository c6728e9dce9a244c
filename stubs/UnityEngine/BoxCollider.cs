// Stands in for UnityEngine.BoxCollider: a box-shaped collider.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.PointToWorld(center), new Vector3(size.x * s.x, size.y * s.y, size.z * s.z));
            }
        }
    }
}
