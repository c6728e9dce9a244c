// Stands in for UnityEngine.Camera: a view of the scene, with Unity's point projections over Screen's size.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>
        /// Private and left at 60 in this stub, whereas Unity's fieldOfView is public and can be
        /// set.
        /// </summary>
        float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        /// <summary>
        /// Matched by object name in this stub, falling back to any enabled camera, whereas Unity
        /// returns the first enabled camera tagged MainCamera and null when there is none.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in allCameras)
                {
                    if (c.gameObject.name == "Main Camera" || c.gameObject.name == "MainCamera")
                        return c;
                }
                Camera[] all = allCameras;
                return all.Length > 0 ? all[0] : null;
            }
        }

        static Camera[] allCameras
        {
            get
            {
                var found = new List<Camera>();
                foreach (Object o in EngineHost.FindObjects(typeof(Camera)))
                {
                    Camera c = (Camera)o;
                    if (c.enabled)
                        found.Add(c);
                }
                return found.ToArray();
            }
        }

        Rect pixelRect
        {
            get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
        }

        float pixelWidth
        {
            get { return pixelRect.width; }
        }

        float pixelHeight
        {
            get { return pixelRect.height; }
        }

        float aspect
        {
            get { return pixelHeight > 0f ? pixelWidth / pixelHeight : 1f; }
        }

        Vector2 HalfExtents(float distance)
        {
            float h = orthographic ? orthographicSize : distance * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(h * aspect, h);
        }

        Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 half = HalfExtents(local.z);
            if (half.x == 0f || half.y == 0f)
                return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3(local.x / half.x * 0.5f + 0.5f, local.y / half.y * 0.5f + 0.5f, local.z);
        }

        Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector2 half = HalfExtents(position.z);
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * half.x, (position.y - 0.5f) * 2f * half.y, position.z);
            return transform.position + transform.rotation * local;
        }

        Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
        }

        Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3(r.width == 0f ? 0f : (position.x - r.x) / r.width, r.height == 0f ? 0f : (position.y - r.y) / r.height, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }
    }
}
