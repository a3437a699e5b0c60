// Stand-in for UnityEngine.Camera, Ray, RaycastHit, Collider and BoxCollider (Unity engine): an
// orthographic camera mapping screen pixels to world points, and rays along +z tested against
// world-space boxes.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // World units per screen pixel is 2 * orthoSize / screen height; 2D Toolkit's camera sets
        // these to its pixel scale and puts the screen's lower-left corner at the camera position.
        internal float orthoSize = 320f;
        internal bool lowerLeftOrigin;
        internal float nearClip = 0.3f;

        static Camera Pick(bool tagged)
        {
            foreach (GameObject g in StandIn.Host.SceneObjects())
                if (g.active && (!tagged || g.tag == "MainCamera"))
                    foreach (Camera c in g.GetComponents<Camera>()) if (c.enabled) return c;
            return null;
        }
        public static Camera main { get { return Pick(true) ?? Pick(false); } }
        public static Camera mainCamera { get { return main; } }

        public float GetScreenWidth() { return Screen.w; }
        public float GetScreenHeight() { return Screen.h; }

        internal Vector3 ScreenToWorld(Vector3 p)
        {
            float perPixel = 2f * orthoSize / Screen.h;
            float sx = lowerLeftOrigin ? p.x : p.x - Screen.w / 2f;
            float sy = lowerLeftOrigin ? p.y : p.y - Screen.h / 2f;
            Vector3 c = transform.position;
            return new Vector3(c.x + sx * perPixel, c.y + sy * perPixel, c.z + nearClip);
        }

        public Ray ScreenPointToRay(Vector3 position) { return new Ray(ScreenToWorld(position), new Vector3(0f, 0f, 1f)); }
    }

    public struct Ray
    {
        public Vector3 origin;
        internal Vector3 dir;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; dir = direction; }
    }

    public struct RaycastHit
    {
        internal Vector3 pt;
        internal float dist;
        internal Collider col;
    }

    public class Collider : Component
    {
        public bool isTrigger;
        internal virtual bool WorldBox(out Vector3 min, out Vector3 max) { min = max = Vector3.zero; return false; }

        // A ray (camera rays run along +z) hits when its x,y lie inside the box and the box's near
        // face is within maxDistance ahead.
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            if (!go.active || !WorldBox(out Vector3 min, out Vector3 max)) return false;
            Vector3 o = ray.origin;
            if (o.x < min.x || o.x > max.x || o.y < min.y || o.y > max.y) return false;
            float dist = o.z >= min.z ? 0f : min.z - o.z;
            if (o.z > max.z || dist > maxDistance) return false;
            hitInfo.dist = dist;
            hitInfo.pt = new Vector3(o.x, o.y, o.z + dist);
            hitInfo.col = this;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override bool WorldBox(out Vector3 min, out Vector3 max)
        {
            Vector3 s = transform.lossyScale, p = transform.position;
            Vector3 c = new Vector3(p.x + center.x * s.x, p.y + center.y * s.y, p.z + center.z * s.z);
            Vector3 h = new Vector3(System.Math.Abs(size.x * s.x) / 2f, System.Math.Abs(size.y * s.y) / 2f, System.Math.Abs(size.z * s.z) / 2f);
            min = c - h;
            max = c + h;
            return true;
        }
    }
}
