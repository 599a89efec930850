/*
 * A block whose collision box covers only the lower half of the 32-pixel tile, from y 16 to 32.
 * Event handling is left to the base block.
 */
using System;
using System.Drawing;

namespace renvoto
{
	class SlopeTypeBBlockStageObject : BlockStageObject
	{
		public SlopeTypeBBlockStageObject(int x, int y, string imgName) : base(x, y)
		{
			this.image = ImageManager.Search(imgName);
			this.Range = new FreeRectangleCollideRange(this);
			((FreeRectangleCollideRange)this.Range).Rect = new RectangleF(0,16,32,16);
		}
		
		#region IStageObject メンバ
		public override bool EventProc(EventType type, IStageObject sender, CollideDirection direction)
		{
			return base.EventProc(type, sender, direction);
		}
	#endregion
	}
}
