/*
 * A one-shot heal pickup. The first BeTouched event from a MainCharacterStageObject sends it
 * SIGHEAL with the stored amount, and the item then removes itself from its stage.
 */
namespace renvoto
{
    class HealItemStageObject : ItemStageObject
    {
        private int volume;
        /// <summary>
        /// Keeps the heal to one delivery even if more BeTouched events arrive after the first.
        /// </summary>
        private bool captured = false;

        public HealItemStageObject(int x, int y, Stage stg, int healVal = 10)
            : base(x, y, stg)
        {
            image = ImageManager.Search("702");
            volume = healVal;
        }

        public override bool EventProc(EventType type, IStageObject sender, CollideDirection direction)
        {
            switch (type)
            {
                case EventType.BeTouched:
                    if (sender is MainCharacterStageObject && !captured)
                    {
                        captured = true;
                        sender.SignalProc(SignalType.SIGHEAL, volume);
                        owner.Remove(this);
                    }
                    break;
            }
            // Every event, including the one that captures the item, still reaches the base
            // handler.
            return base.EventProc(type, sender, direction);
        }
    }
}
