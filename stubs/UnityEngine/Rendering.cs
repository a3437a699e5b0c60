// Stand-in for UnityEngine.Renderer, Material, Texture and Mesh (Unity engine): nothing is drawn;
// they keep the values the game sets and reads (the player prints the screen as text).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        Material mat;
        public Material material { get { return mat ?? (mat = new Material()); } set { mat = value; } }
    }

    public class Material : Object
    {
        internal readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
    }

    public class Texture : Object
    {
        public int width = 1024, height = 1024;
    }

    public sealed class Mesh : Object
    {
        public Vector2[] uv = new Vector2[0];
    }
}
