/*
 * Callback signature for stage scrolling that carries the x and y scroll values.
 */
namespace renvoto
{
    internal delegate void ScrollStageEventHandler(int x, int y);
}
