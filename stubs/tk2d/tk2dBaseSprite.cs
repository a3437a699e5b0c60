// Stand-in for tk2dBaseSprite (2D Toolkit): the common part of every tk2d sprite. It keeps the
// names of the sprites of its collection (description field "sprites"), the shown sprite
// (spriteId), colour and scale; nothing is drawn, the player prints CurrentSpriteName.
using UnityEngine;

[RequireComponent(typeof(Renderer))]
public class tk2dBaseSprite : MonoBehaviour
{
    public string[] sprites;                 // the sprite names of this sprite's collection
    public int spriteId;
    public Color color = Color.white;
    public Vector3 scale = Vector3.one;

    tk2dSpriteCollectionData data;           // built from "sprites" unless switched to another
    string[] dataNames;
    Mesh mesh;

    public tk2dSpriteCollectionData collection
    {
        get
        {
            if (data == null || dataNames != sprites)
            {
                data = tk2dSpriteCollectionData.FromNames(sprites);
                dataNames = sprites;
            }
            return data;
        }
    }

    public int GetSpriteIdByName(string name) { return collection.GetSpriteIdByName(name); }

    // -1 when the collection has no sprite of that name (used by tk2dButton, which then keeps its sprite).
    internal int FindSprite(string name) { return collection.IndexOf(name); }

    public void SwitchCollectionAndSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
    {
        data = newCollection;
        sprites = newCollection.Names();
        dataNames = sprites;
        spriteId = newSpriteId;
        mesh = null;
    }

    // The name of the sprite shown now ("" when spriteId is outside the collection).
    public string CurrentSpriteName
    {
        get { return sprites != null && spriteId >= 0 && spriteId < sprites.Length ? sprites[spriteId] ?? "" : ""; }
    }

    internal tk2dSpriteDefinition CurrentDefinition
    {
        get
        {
            tk2dSpriteDefinition[] defs = collection.spriteDefinitions;
            return spriteId >= 0 && spriteId < defs.Length ? defs[spriteId] : null;
        }
    }

    // The sprite's mesh; its UVs start as the shown sprite's atlas UVs and the game may rewrite them.
    public Mesh getMesh()
    {
        if (mesh == null)
        {
            mesh = new Mesh();
            tk2dSpriteDefinition def = CurrentDefinition ?? new tk2dSpriteDefinition();
            mesh.uv = (Vector2[])def.uvs.Clone();
        }
        return mesh;
    }

    // Local bounds of the shown sprite: its definition's corners times the scale.
    public Bounds GetBounds()
    {
        tk2dSpriteDefinition def = CurrentDefinition ?? new tk2dSpriteDefinition();
        Vector3 min = def.positions.Length > 0 ? def.positions[0] : Vector3.zero, max = min;
        foreach (Vector3 p in def.positions)
        {
            min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
            max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
        }
        Vector3 center = (min + max) * 0.5f, size = max - min;
        return new Bounds(new Vector3(center.x * scale.x, center.y * scale.y, center.z * scale.z),
                          new Vector3(Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y), Mathf.Abs(size.z * scale.z)));
    }
}
