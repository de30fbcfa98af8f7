// Stand-in for Unity's Sprite.Create: a sprite over a rectangle of a texture. Nothing is drawn.
namespace UnityEngine
{
    public partial class Sprite
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, name = texture ? texture.name : "" };
        }
    }
}
