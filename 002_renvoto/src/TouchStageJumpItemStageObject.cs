/*
 * An invisible item that starts the named stage when touched, passing the given position, or -1
 * for each coordinate not given.
 */
namespace renvoto
{
    class TouchStageJumpItemStageObject : ItemStageObject
    {
        private string stage;
        private int xloc;
        private int yloc;
        private bool touched = false;
        public TouchStageJumpItemStageObject(int x, int y, Stage stg, string to, int xl = -1, int yl = -1)
            : base(x, y, stg)
        {
            image = null;
            stage = to;
            xloc = xl;
            yloc = yl;
        }
        public override bool EventProc(EventType type, IStageObject sender, CollideDirection direction)
        {
            if (type == EventType.BeTouched)
            {
                // The flag makes the switch happen once, even if more touch events arrive before
                // the stage changes.
                if (!touched)
                {
                    touched = true;
                    StageManager.RunStage(stage, xloc, yloc);
                }
            }
            return base.EventProc(type, sender, direction);
        }
    }
}
