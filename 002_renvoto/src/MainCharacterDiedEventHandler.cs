/*
 * Parameterless callback signature used to report that the main character died.
 */
namespace renvoto
{
    internal delegate void MainCharacterDiedEventHandler();
}
