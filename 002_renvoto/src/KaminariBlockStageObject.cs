/*
 * Makes a block that strikes at regular times. On a 101-frame cycle it shows "243-2" at counts
 * 86–89 and 96–100 and "243-1" the rest of the time. At count 85 it deals 5 damage to a main
 * character standing on it and launches a bomb 30 px below itself.
 */
using System;
using System.Drawing;

namespace renvoto
{
	class KaminariBlockStageObject : BlockStageObject
	{
		Stage owner;

		int animationCount = 0;
		public KaminariBlockStageObject(int x, int y, Stage stg) : base(x,y)
		{
			this.image = ImageManager.Search("243-2");
			// Collision covers only the band from y 13 to 27 of the tile.
			this.Range = new FreeRectangleCollideRange(this);
			((FreeRectangleCollideRange)this.Range).Rect = new RectangleF(0f,13f,32f,14f);
			owner = stg;
		}

		public override void Update(int keyStatus, out int vx, out int vy)
		{
			base.Update(keyStatus, out vx, out vy);
			image = animationCount <= 95 && (animationCount >= 90 || animationCount <= 85) ? ImageManager.Search("243-1") : ImageManager.Search("243-2") ;
			if(++animationCount > 100) animationCount = 0;
			if(animationCount == 85){
				if(owner.IsOnObject(owner.MainCharacter,CollideDirection.Down,this)){
					owner.MainCharacter.SignalProc(SignalType.SIGDAMAGE,5,0);
				}
				BombStageObject.Go(new KaminariBombStageObject(this.X,this.Y + 30,this.owner,this));
			}
		}
	}
}
