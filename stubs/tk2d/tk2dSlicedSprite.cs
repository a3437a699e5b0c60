// Stand-in for tk2dSlicedSprite (2D Toolkit): a nine-sliced sprite stretched to its dimensions.
using UnityEngine;

public class tk2dSlicedSprite : tk2dBaseSprite
{
    public Vector2 dimensions;   // size in pixels the sliced sprite is stretched to
}
