/*
 * Defines the base for stationary stage blocks and two concrete blocks. A new block is 32×32,
 * visible, crashable and gets a normal collide range bound to itself. Its Update reports zero
 * velocity, its Draw stretches its bitmap to the size it is given, and its EventProc returns true
 * for every event. NormalBlockStageObject uses a supplied bitmap or falls back to a default looked
 * up through ImageManager. FreeBlockStageObject looks up a named image and leaves the image null
 * when the name is empty.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Drawing;


namespace renvoto
{
    // ブロックの親クラス
    abstract class BlockStageObject:IStageObject
    {
        /// <summary>
        /// Set by subclasses; while it is null, Draw draws nothing.
        /// </summary>
        protected Bitmap image;

        private int x;
        private int y;
        private int width;
        private int height;
        private bool visibility;
        private bool canCrash;
        private CollideRange range;

        public int X
        {
            get { return x; }
            set { x = value; }
        }
        public int Y
        {
            get { return y; }
            set { y = value; }
        }
        public int Width
        {
            get { return width; }
            protected set { width = value; }
        }
        public int Height
        {
            get { return height; }
            protected set { height = value; }
        }
        public bool Visibility
        {
            get { return visibility; }
            private set { visibility = value; }
        }
        public bool CanCrash
        {
            get { return canCrash; }
            private set { canCrash = value; }
        }
        public CollideRange Range
        {
            get { return range; }
            protected set { range = value; }
        }

        /// <summary>
        /// Sets the shared defaults; subclass constructors run after this and may replace Range.
        /// </summary>
        public BlockStageObject(int x, int y)
        {
            X = x;
            Y = y;
            Width = 32;
            Height = 32;
            Visibility = true;
            CanCrash = true;
            // Passing this binds the range to this block instance.
            Range = new NormalCollideRange(this);
        }
        /// <summary>
        /// Both outputs are always zero whatever keyStatus holds, so a block never moves on its
        /// own.
        /// </summary>
        public virtual void Update(int keyStatus, out int vx, out int vy)
        {
            vx = 0;
            vy = 0;
        }
        /// <summary>
        /// Draws at the origin of g, so the caller must already have moved g to the block's
        /// position; the bitmap is scaled to width × height.
        /// </summary>
        public virtual void Draw(System.Drawing.Graphics g, int width, int height)
        {
            if (image != null) g.DrawImage(image, 0, 0, width, height);
        }
        /// <summary>
        /// Accepts every event type unchanged; subclasses call this to get the common true result.
        /// </summary>
        public virtual bool EventProc(EventType type, IStageObject sender, CollideDirection direction)
        {
            return true;
        }
        public virtual void SignalProc(SignalType type, int arg1, int arg2)
        {
        }
    }


    // 通常ブロッククラス
    class NormalBlockStageObject : BlockStageObject
    {
        public NormalBlockStageObject(int x, int y, System.Drawing.Bitmap img = null)
            : base(x, y)
        {
            if(img != null)
            {
                image = img;
            }
            else
            {
                // Used only when no bitmap was passed in.
                image = ImageManager.Search("232");
            }
            // Swaps the range made by the base constructor for a new one of the same type.
            Range = new NormalCollideRange(this);
        }

        public override bool EventProc(EventType type, IStageObject sender, CollideDirection direction)
        {
            return base.EventProc(type, sender, direction);
        }
    }

    // 任意の画像を使うブロッククラス。
    class FreeBlockStageObject : BlockStageObject
    {
        public FreeBlockStageObject(int x, int y,string imgName)
            : base(x, y)
        {
            // An empty name leaves image null, so the block keeps its collide range but draws
            // nothing.
            if(imgName != "")image = ImageManager.Search(imgName);
            Range = new NormalCollideRange(this);
        }

        public override bool EventProc(EventType type, IStageObject sender, CollideDirection direction)
        {
            return base.EventProc(type, sender, direction);
        }
    }
}
