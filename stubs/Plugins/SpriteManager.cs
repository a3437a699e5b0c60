// Stand-in for SpriteManager and Sprite (the SpriteManager plugin): the map chips as data. Each
// Sprite is a quad on a client object (offset, size, atlas UV, draw layer, hidden, colour); nothing
// is drawn. The atlas size comes from the "texture" field (a blank placeholder when not given).
using UnityEngine;

public class SpriteManager : MonoBehaviour
{
    public Texture texture;

    Texture Atlas
    {
        get
        {
            if (texture == null) texture = new Texture();
            return texture;
        }
    }

    public Sprite AddSprite(GameObject client, float width, float height, int left, int bottom, int pixelWidth, int pixelHeight, bool billboarded)
    {
        var sprite = new Sprite { client = client, billboarded = billboarded };
        sprite.SetSizeXY(width, height);
        sprite.lowerLeftUV = PixelCoordToUVCoord(left, bottom);
        sprite.uvDimensions = new Vector2(pixelWidth / (float)Atlas.width, pixelHeight / (float)Atlas.height);
        return sprite;
    }

    public void RemoveSprite(Sprite sprite) { }
    public void ShowSprite(Sprite sprite) { sprite.hidden = false; }

    // Pixel coordinates (origin at the atlas' top-left) to UV coordinates (origin at bottom-left).
    public Vector2 PixelCoordToUVCoord(int x, int y)
    {
        return new Vector2(x / (float)Atlas.width, 1f - y / (float)Atlas.height);
    }
}

public class Sprite
{
    public GameObject client;
    public Vector3 offset;                   // position relative to the client
    public float width, height;
    public Vector2 lowerLeftUV, uvDimensions;
    public int drawLayer;
    public bool hidden;
    public bool billboarded;
    public Color color = Color.white;

    public void SetSizeXY(float w, float h) { width = w; height = h; }
    public void SetColor(Color c) { color = c; }
}
