/*
 * A sloped block whose collision line spans half the tile height. With right false the line rises
 * from the bottom-left corner to mid-height on the right; with right true it falls from mid-height
 * on the left to the bottom-right. For a 32-pixel tile the mid point is 16.
 */
using System;
using System.Drawing;

namespace renvoto
{
	class SlopeTypeEBlockStageObject : BlockStageObject
	{
		public SlopeTypeEBlockStageObject(int x, int y, string imgName, bool right) : base(x, y)
		{
			this.image = ImageManager.Search(imgName);
			this.Range = new SlopeTypeACollideRange(this);
			if(!right){
				((SlopeTypeACollideRange)this.Range).P1 = new Point(0,this.Height);
				((SlopeTypeACollideRange)this.Range).P2 = new Point(this.Width,this.Height / 2);
			}else{
				((SlopeTypeACollideRange)this.Range).P1 = new Point(0,this.Height/2);
				((SlopeTypeACollideRange)this.Range).P2 = new Point(this.Width,this.Height);
			}
		}
		
		#region IStageObject メンバ
		public override bool EventProc(EventType type, IStageObject sender, CollideDirection direction)
		{
			return base.EventProc(type, sender, direction);
		}
    #endregion
	}
}
