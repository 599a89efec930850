/*
 * An item that warps the main character. Any Down press arms it and switches its image. 41 Update
 * frames after Down is released, it moves the main character to the stored coordinates if the
 * character overlaps this item, then disarms.
 */
namespace renvoto
{
	class WarpItemStageObject:ItemStageObject
	{
		int xWarp,yWarp;
		bool downKeyPushed = false;
		int intervalCount = 0;
		
		public WarpItemStageObject(int x, int y, Stage stg,int warpX,int warpY) : base(x, y,stg)
		{
			this.xWarp = warpX;this.yWarp = warpY;
			this.image = ImageManager.Search("923-1");
		}

		public override void Update(int keyStatus, out int vx, out int vy)
		{
			if((keyStatus & KEY_DOWN) != 0){
				image = ImageManager.Search("923-2");
				downKeyPushed = true;
			}else{
				if(downKeyPushed){
					// Holding Down again pauses this count without resetting it.
					if(++intervalCount > 40){
						foreach(IStageObject cso in owner.GetCollidedStageObjects(this)){
							if(cso is MainCharacterStageObject){
								MainForm.PlayEffectSound("warp",false);
								//ワープする
								owner.MainCharacter.X = xWarp;
								owner.MainCharacter.Y = yWarp;
								break;
							}
						}
						intervalCount = 0;
						downKeyPushed = false;
					}
				}
			}
			base.Update(keyStatus, out vx, out vy);
		}
	}
}
