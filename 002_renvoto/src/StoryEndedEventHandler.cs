/*
 * Callback signature that passes the storyboard which ended as its argument.
 */
namespace renvoto
{
    internal delegate void StoryEndedEventHandler(IStoryboard story);
}
