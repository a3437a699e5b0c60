// Stand-in for tk2dSprite (2D Toolkit): a plain sprite; everything it needs is in tk2dBaseSprite.
public class tk2dSprite : tk2dBaseSprite
{
}
