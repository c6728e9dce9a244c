// Stands in for UnityEngine.Bounds: an axis-aligned box that can grow to enclose points.
namespace UnityEngine
{
    public struct Bounds
    {
        Vector3 m_Center;
        Vector3 m_Extents;

        public Vector3 size { get { return m_Extents * 2f; } set { m_Extents = value * 0.5f; } }
        /// <summary>
        /// Private in this stub, whereas Unity's Bounds exposes min and max publicly.
        /// </summary>
        Vector3 min { get { return m_Center - m_Extents; } set { SetMinMax(value, max); } }
        Vector3 max { get { return m_Center + m_Extents; } set { SetMinMax(min, value); } }

        void SetMinMax(Vector3 min, Vector3 max)
        {
            m_Extents = (max - min) * 0.5f;
            m_Center = min + m_Extents;
        }

        public void Encapsulate(Vector3 point)
        {
            SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point));
        }

        public override string ToString()
        {
            return "Center: " + m_Center + ", Extents: " + m_Extents;
        }
    }
}
