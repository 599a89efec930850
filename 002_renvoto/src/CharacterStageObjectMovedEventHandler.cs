/*
 * Callback signature that reports a moved character stage object as the sender.
 */
namespace renvoto
{
    internal delegate void CharacterStageObjectMovedEventHandler(CharacterStageObject sender);
}
