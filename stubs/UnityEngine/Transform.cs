// Stand-in for UnityEngine.Transform (Unity engine): the object tree with local/world position,
// scale and rotation. Rotation is kept as Euler angles and read back; it does not turn children.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentT;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        Vector3 localAngles;
        public Vector3 localEulerAngles { get { return localAngles; } set { localAngles = Wrap(value); } }

        public Transform parent
        {
            get { return parentT; }
            set
            {
                // Like Unity: the world position and scale stay, the local ones change.
                Vector3 pos = position, scale = lossyScale;
                Vector3 angles = eulerAngles;
                if (parentT != null) parentT.children.Remove(this);
                parentT = value;
                if (value != null) value.children.Add(this);
                position = pos;
                Vector3 ps = value != null ? value.lossyScale : Vector3.one;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
                eulerAngles = angles;
            }
        }

        // Joins the tree without keeping the world position (building descriptions and clones).
        internal void SetParentLocal(Transform p)
        {
            if (parentT != null) parentT.children.Remove(this);
            parentT = p;
            if (p != null) p.children.Add(this);
        }

        static float Div(float a, float b) { return b == 0f ? a : a / b; }

        internal Vector3 lossyScale
        {
            get
            {
                Vector3 s = localScale;
                for (Transform p = parentT; p != null; p = p.parentT)
                    s = new Vector3(s.x * p.localScale.x, s.y * p.localScale.y, s.z * p.localScale.z);
                return s;
            }
        }

        public Vector3 position
        {
            get
            {
                if (parentT == null) return localPosition;
                Vector3 ps = parentT.lossyScale;
                // The parent's rotation is ignored here, and only its scale and position compose.
                // Unity also rotates the local offset by the parent's rotation.
                return parentT.position + new Vector3(localPosition.x * ps.x, localPosition.y * ps.y, localPosition.z * ps.z);
            }
            set
            {
                if (parentT == null) { localPosition = value; return; }
                Vector3 ps = parentT.lossyScale, d = value - parentT.position;
                localPosition = new Vector3(Div(d.x, ps.x), Div(d.y, ps.y), Div(d.z, ps.z));
            }
        }

        public Vector3 eulerAngles
        {
            // Here the angles are added per axis, whereas Unity composes the rotations. The two
            // agree only for turns about a single axis.
            get { return parentT == null ? localEulerAngles : Wrap(parentT.eulerAngles + localEulerAngles); }
            set { localEulerAngles = parentT == null ? value : value - parentT.eulerAngles; }
        }

        static Vector3 Wrap(Vector3 v) { return new Vector3(Quaternion.Wrap(v.x), Quaternion.Wrap(v.y), Quaternion.Wrap(v.z)); }
    }
}
