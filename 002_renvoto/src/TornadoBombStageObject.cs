/*
 * A 32×32 tornado projectile that lives for the given TTL and is not killed by blocks or
 * characters here. Each Update, after the base step, it turns its angle by 1/32 of a circle. It
 * adds a random 0–4 multiple of the integer-cast cosine and sine to its speed; the cast happens
 * before the multiply. Touching a character on the opposing side (player versus non-player) sends
 * SIGPUSH with random offsets from -10 to 9.
 */
using System;
using System.Drawing;

namespace renvoto
{
	class TornadoBombStageObject : BombStageObject
	{
		bool isLastBlow = false;
		static Random rand = new Random();
		double angle = 0;

		public TornadoBombStageObject(int x, int y, Stage stg, IStageObject character, int TTL) : base(x, y, stg, character)
		{
			KilledByBlock = false;
			KilledByCharacter = false;

			Damage = 15;
			Visibility = true;
			this.TTL = TTL;
			sound = "";
			Width = 32;
			Height = 32;
			Range = new FreeRectangleCollideRange(this);
			((FreeRectangleCollideRange)Range).Rect = new RectangleF(0, 0, 32, 32);

			SpeedX = 0;
			SpeedY = 0;
			picture = ImageManager.Search("871");
		}

		#region IStageObject メンバ

		public override bool EventProc(EventType type, IStageObject sender, CollideDirection direction)
		{
			bool isBlow = false;

			switch (type){
				case EventType.Collided:
				case EventType.BeCollided:	//ブロックに当たった
					if(KilledByBlock)
						Die();
					break;
				case EventType.Touched:
				case EventType.BeTouched:	//キャラクターに当たった
					if(sender != ownerCharacter && sender is CharacterStageObject){
						if(ownerCharacter is MainCharacterStageObject && !(sender is MainCharacterStageObject)
						  || !(ownerCharacter is MainCharacterStageObject) &&  sender is MainCharacterStageObject){
							// A push is sent only on the first of consecutive blowing events; any
							// event that does not blow, including block collisions, re-arms it.
							if(!isLastBlow) ((CharacterStageObject)sender).SignalProc(SignalType.SIGPUSH,rand.Next(-10,10),rand.Next(-10,10));
							isBlow = true;
						}
					}
					if(KilledByCharacter && sender != ownerCharacter)
						Die();
					break;
			}

			isLastBlow = isBlow;
			return true;
		}

		#endregion
		public override void  Update(int keyStatus, out int vx, out int vy)
		{
			base.Update(keyStatus, out vx, out vy);
			
			angle+=Math.PI *2 / 32 ;
			
			var val = rand.Next(5);
			SpeedX += (int)Math.Cos(angle) * val;
			SpeedY += (int)Math.Sin(angle) * val;
			vx = SpeedX;
			vy = SpeedY;

		}
	}
}
