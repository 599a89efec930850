/*
 * A block that hangs at its spawn height until the main character is horizontally under it, then
 * falls with growing speed. When it lands it starts an earthquake shake, and it kills the main
 * character on touch. It goes back to its spawn height whenever the character is more than 960
 * pixels away sideways.
 */
namespace renvoto
{
    /// <summary>
    /// 地震でメインキャラがある場所から落下してくるブロック
    /// </summary>
	class RakusekiBlockStageObject : BlockStageObject
	{
		const double MAX_SPEED_Y = 100.0;
		
		Stage owner;
		bool isFloating = true;
		int beforeY = 0;
		
		double speedY = 0;
		
		public RakusekiBlockStageObject(int x, int y, Stage stg) : base(x, y)
		{
			owner = stg;
			
			image = ImageManager.Search("861");
			
			beforeY = y;
		}
		
		public override void Update (int keyStatus, out int vx, out int vy)
		{
			if (!isFloating)
			{
				if (speedY < MAX_SPEED_Y)
				{
					// Speed grows by 0.5 per update, or 0.3 on a lake stage, until it reaches 100.
					// vy is taken from speedY before the fall check below, so a fall triggered in
					// this update only starts moving in the next one.
					speedY += owner.IsLake ? 0.3 : 0.5;
				}
			}
			
			vx = 0;
			vy = (int)speedY;
			
			if (owner.MainCharacter.X >= X - owner.MainCharacter.Width
			    && owner.MainCharacter.X <= X + Width)
			{
				if (!owner.IsOn(this, CollideDirection.Down))
				{
					isFloating = false;
				}
			}
			
			if (owner.MainCharacter.X > X + 960
			    || owner.MainCharacter.X < X - 960)
			{
				Y = beforeY;
				isFloating = true;
				speedY = 0;
			}
		}
		
		public override bool EventProc (EventType type, IStageObject sender, CollideDirection direction)
		{
			if (type == EventType.Collided &&
			    direction == CollideDirection.Down)
			{
				if (!isFloating && speedY > 0)
				{
					// Only one shake at a time: a landing during an active earthquake effect adds
					// no new one.
					if (!(MainForm.form.Effects.AvailableEffect is PEarthquakeEffect))
						MainForm.form.Effects.Add(new PEarthquakeEffect());
					isFloating = true;
					speedY = 0;
				}
			} else if (type == EventType.Touched)
			{
				if (sender is MainCharacterStageObject)
				{
					sender.SignalProc(SignalType.SIGKILL, 9999, 0);
				}
			}  
			return base.EventProc (type, sender, direction);
		}
	}
}
