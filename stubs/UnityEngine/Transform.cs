// Stands in for UnityEngine.Transform: the hierarchy and local/world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; } = Vector3.zero;

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return (object)parentTransform == null ? localPosition : parentTransform.PointToWorld(localPosition); }
            set { localPosition = (object)parentTransform == null ? value : parentTransform.PointToLocal(value); }
        }

        public Quaternion rotation
        {
            get { return (object)parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = (object)parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        /// <summary>
        /// Private here; Unity exposes lossyScale publicly.
        /// </summary>
        Vector3 lossyScale
        {
            get { return (object)parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        internal Transform root
        {
            get
            {
                Transform t = this;
                while ((object)t.parentTransform != null)
                    t = t.parentTransform;
                return t;
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(children).GetEnumerator();
        }

        /// <summary>
        /// Internal here, so game code can reparent only through the parent setter, which keeps the
        /// world position; Unity also offers a public SetParent(parent, worldPositionStays).
        /// </summary>
        internal void SetParent(Transform newParent, bool worldPositionStays)
        {
            if ((object)newParent == parentTransform)
                return;
            for (Transform t = newParent; (object)t != null; t = t.parentTransform)
                if (t == this)
                    return;
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            if ((object)parentTransform != null)
                parentTransform.children.Remove(this);
            parentTransform = newParent;
            if ((object)newParent != null)
                newParent.children.Add(this);
            EngineHost.Reparented(gameObject);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                localScale = (object)newParent == null ? worldScale : Divide(worldScale, newParent.lossyScale);
            }
        }

        public Transform FindChild(string name)
        {
            return Find(name);
        }

        public Transform Find(string name)
        {
            Transform current = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.children)
                    if (child.gameObject.name == part && !child.destroyed)
                    {
                        next = child;
                        break;
                    }
                if ((object)next == null)
                {
                    // A missing child gives null here, as in Unity, except under a placeholder
                    // object: there the child is created on the spot and the walk down the path
                    // goes on.
                    if (!current.gameObject.placeholder)
                        return null;
                    next = EngineHost.CreatePlaceholder(part, current).transform;
                }
                current = next;
            }
            return current;
        }

        Vector3 PointToWorld(Vector3 local)
        {
            Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, local);
            return (object)parentTransform == null ? p : parentTransform.PointToWorld(p);
        }

        Vector3 PointToLocal(Vector3 world)
        {
            Vector3 p = (object)parentTransform == null ? world : parentTransform.PointToLocal(world);
            return Divide(Quaternion.Inverse(localRotation) * (p - localPosition), localScale);
        }

        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }
    }
}
