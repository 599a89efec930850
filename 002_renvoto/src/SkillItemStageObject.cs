/*
 * An item that falls when nothing is below it and disappears ten seconds after it is built.
 * Touching it gives the main character one skill level. Removal goes through the stage's queue, so
 * the captured flag stops a second touch, before the queue is applied, from granting the skill
 * again.
 */
using System;

namespace renvoto
{
	/// <summary>
	/// スキル発動機能を解放する特別なアイテム
	/// </summary>
	class SkillItemStageObject : ItemStageObject
	{
		const double MAX_SPEED_Y = 100.0;
		
		double speedY;
		
		bool captured = false;
		
		long time;
		long now;
		
		public SkillItemStageObject(int x, int y, Stage stg) : base(x, y, stg)
		{
			image = ImageManager.Search("701");
			
			Range = new FreeRectangleCollideRange(this);
			((FreeRectangleCollideRange)Range).Rect = new System.Drawing.Rectangle(
				10, 20, 12, 12
			);
			time = Environment.TickCount;
		}
		
		public override void Update (int keyStatus, out int vx, out int vy)
		{
			base.Update (keyStatus, out vx, out vy);
			
			var fld = owner.IsOn(this, CollideDirection.Down);
			
			if (fld)
			{
			}
			else
			{
				if (speedY < MAX_SPEED_Y)
				{
					speedY += 0.5;
				}
			}
			
			now = Environment.TickCount;
			
			// Times are Environment.TickCount milliseconds counted from construction. After 6 s
			// Draw starts to flicker, and after 10 s the item is queued for removal.
			if (now > time + 10 * 1000)
			{
				owner.Remove(this);
			}
			
			vy = (int)speedY;
		}
		
		public override void Draw (System.Drawing.Graphics g, int width, int height)
		{
			if (now > time + 6 * 1000)
			{
				// Draws only when the last recorded tick count is even, so the item blinks
				// irregularly during its last four seconds.
				if (now % 2 == 0)
					base.Draw(g, width, height);
			}
			else
			{
				base.Draw(g, width, height);
			}
		}
		
		public override bool EventProc (EventType type, IStageObject sender, CollideDirection direction)
		{
			switch(type)
			{
				case EventType.BeTouched:
					if (sender is MainCharacterStageObject && !captured)
					{
						captured = true;
						sender.SignalProc(SignalType.SIGUPSKILL, 1, 0);
						owner.Remove(this);
						MainForm.PlayEffectSound("coin");
					}
					break;
				case EventType.Collided:
					if (direction == CollideDirection.Down
					    || direction == CollideDirection.Up)
					{
						speedY = 0;
					}
				break;
			}
			return base.EventProc(type, sender, direction);
		}
	}
}
