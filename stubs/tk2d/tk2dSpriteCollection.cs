// Stand-in for tk2dSpriteCollection, tk2dSpriteCollectionData and tk2dSpriteDefinition (2D Toolkit):
// a sprite collection is a list of named sprite definitions (corner positions and atlas UVs) over
// atlas textures. Nothing is drawn; the data is kept and looked up by name.
using UnityEngine;

[System.Serializable]
public class tk2dSpriteDefinition
{
    public string name = "";
    // Corners in the order 0 lower-left, 1 lower-right, 2 upper-left, 3 upper-right; a unit quad
    // around the pivot and the whole atlas unless the description gives them.
    public Vector3[] positions = {
        new Vector3(-0.5f, -0.5f, 0f), new Vector3(0.5f, -0.5f, 0f),
        new Vector3(-0.5f, 0.5f, 0f), new Vector3(0.5f, 0.5f, 0f) };
    public Vector2[] uvs = {
        new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f) };
}

[System.Serializable]
public class tk2dSpriteCollectionData
{
    public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];
    public Texture[] textures = new Texture[0];

    // As in 2D Toolkit, a name that is not in the collection gives sprite 0 (the callers rely on
    // it: StagePage reads 0 as "not here", MapData indexes the definitions with the result).
    public int GetSpriteIdByName(string name)
    {
        int id = IndexOf(name);
        return id < 0 ? 0 : id;
    }

    // The index of the named sprite, or -1 when the collection has no sprite of that name.
    internal int IndexOf(string name)
    {
        for (int i = 0; i < spriteDefinitions.Length; i++)
            if (spriteDefinitions[i] != null && spriteDefinitions[i].name == name) return i;
        return -1;
    }

    internal string[] Names()
    {
        var names = new string[spriteDefinitions.Length];
        for (int i = 0; i < names.Length; i++) names[i] = spriteDefinitions[i] != null ? spriteDefinitions[i].name : "";
        return names;
    }

    // A collection made of plain definitions for the given sprite names.
    internal static tk2dSpriteCollectionData FromNames(string[] names)
    {
        var data = new tk2dSpriteCollectionData();
        names = names ?? new string[0];
        data.spriteDefinitions = new tk2dSpriteDefinition[names.Length];
        for (int i = 0; i < names.Length; i++) data.spriteDefinitions[i] = new tk2dSpriteDefinition { name = names[i] ?? "" };
        return data;
    }
}

// The editor-side collection object; the game reads its built data (MapData's map chip atlases).
public class tk2dSpriteCollection : MonoBehaviour
{
    public tk2dSpriteCollectionData spriteCollection;
}
