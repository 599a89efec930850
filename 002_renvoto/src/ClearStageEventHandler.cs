/*
 * Parameterless callback signature used to signal that a stage was cleared.
 */
namespace renvoto
{
    internal delegate void ClearStageEventHandler();
}
