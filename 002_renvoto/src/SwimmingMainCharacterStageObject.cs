/*
 * Swimming variant of the main character. It floats and sets vertical speed directly from Up and
 * Down: ±1 per frame, clamped to ±10, and drifting back to 0 by 0.2 when neither is held. It then
 * runs the normal walking Update, and it draws sprites with facing digits 2 and 3 and no damage
 * blink.
 */
using System.Drawing;


namespace renvoto
{
	class SwimmingMainCharacterStageObject : MainCharacterStageObject
	{
		const int SPEED_ADD = 1;
		int animationCount = 0;

		public SwimmingMainCharacterStageObject(int x, int y, Stage stg) : base(x, y, stg)
		{
			isFloating = true;
		}

		#region IStageObject メンバ
		public override void Update(int keyStatus, out int vx, out int vy)
		{
			if((keyStatus & KEY_UP) != 0){
				speedY--;
				if(speedY < -10) speedY = -10;
			}else if((keyStatus & KEY_DOWN) != 0){
				speedY++;
				if(speedY > 10) speedY = 10;
			}else{
				if(speedY > 0){
					if((speedY -= 0.2) < 0)
						speedY = 0;
				}
				if(speedY < 0){
					if((speedY += 0.2) > 0)
						speedY = 0;
				}
			}
			if((keyStatus & KEY_RIGHT) != 0){
				// With the event7 flag set, Right adds 5 before the base step, which then caps
				// speedX at 8.
				if(StageManager.CurrentDataSet.GetInt("event7") > 0){
					speedX += 5;
				}
			}
			base.Update(keyStatus,out vx,out vy);
		}

		public override void Draw(System.Drawing.Graphics g, int width, int height)
		{
			string picNamePrefix = this.character_number.ToString();
			if(moveDirection == direction.Left){
				picNamePrefix += "2-";
			}else{
				picNamePrefix += "3-";
			}

			if(speedX == 0)
				picNamePrefix += "1";
			else
				picNamePrefix += animationCount < 10 ? "1" : animationCount < 20 ? "2" : animationCount < 30 ? "1" : "3";

			animationCount++;
			if(animationCount >= 40) animationCount = 0;

			g.DrawImage(ImageManager.Search(picNamePrefix),0,0);
		}

		#endregion
	}
}
