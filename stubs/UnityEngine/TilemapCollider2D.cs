// Stand-in for Unity's Tilemaps collider: one box around the tilemap's position. Not Unity's code.
namespace UnityEngine.Tilemaps
{
    public class TilemapCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 Size => size;
    }
}
