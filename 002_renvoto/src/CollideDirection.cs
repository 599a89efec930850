/*
 * Bit flags for collision sides; each diagonal value ORs one vertical flag with one horizontal
 * flag, and zero means no collision.
 */
namespace renvoto
{
    public enum CollideDirection 
    {
        Up = 0x01,
        Down = 0x02,
        Left = 0x04,
        Right = 0x08,
        UpLeft=Up | Left,
        UpRight=Up | Right,
        DownLeft=Down | Left,
        DownRight=Down | Right,
        NoCollided = 0x00
    }
}
