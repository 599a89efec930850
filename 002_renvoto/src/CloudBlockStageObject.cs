/*
 * A block drawn with image "242" whose collision is a rectangle 32 wide and 14 high, starting 13
 * pixels below its top.
 */
using System;
using System.Drawing;

namespace renvoto
{
    class CloudBlockStageObject : BlockStageObject
    {
        public CloudBlockStageObject(int x, int y)
            : base(x, y)
        {
            image = ImageManager.Search("242");
            Range = new FreeRectangleCollideRange(this);
            ((FreeRectangleCollideRange)Range).Rect = new RectangleF(0f, 13f, 32f, 14f);
        }
    }
}
