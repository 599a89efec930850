/*
 * Holds every object on a stage and drives one frame at a time. Update lets each object report a
 * velocity, moves it through move with collision checks, kills objects below a death line, and
 * sends collision events to both sides. Only after that are queued additions and removals applied,
 * so objects change the list through Add and Remove without touching it while it is being walked.
 * Solid objects (CanCrash) block movement; other objects are only recorded. Draw translates to
 * each object's position so every object draws in its own coordinates.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace renvoto
{
	/// <summary>
	/// ステージそのものを表すクラス
	/// </summary>
	abstract class Stage
	{
		/// <summary>
		/// ステージ上にあるすべてのステージオブジェクト
		/// </summary>
		protected List<IStageObject> stageObjects;
		
		private bool isLake;
		public bool IsLake 
		{
	get
	{
		return isLake;
	}
	protected set
	{
		isLake = value;
	}
}
		
		private CharacterStageObject mainCharacter;
		
		/// <summary>
		/// プレイヤーキャラクタ
		/// </summary>
		public CharacterStageObject MainCharacter
		{
	get
	{
		return mainCharacter;
	}
	protected set
	{
		mainCharacter = value;
	}
}
		
		//stageobjectの追加待ちリスト
		private List<IStageObject> addList = new List<IStageObject>();
		//stageobjectの削除待ちリスト
		private List<IStageObject> removeList = new List<IStageObject>();
		
		public Stage()
		{
			stageObjects = new List<IStageObject>();
			Command = new StageCommand();
			Command.OnClearStageCommandCalled += new ClearStageEventHandler(StageCommand_Clear);
			
			IsLake = false;
		}
		
		#region 例の奴
		//リストに入っているストリームオブジェクトをリストに対して追加、削除する際には
		//きちんとaddかremoveを使うようにして下さい
		
		
		/// <summary>
		/// ステージオブジェクトを追加します。
		/// </summary>
		/// <param name="item">追加するオブジェクト</param>
		public void Add(IStageObject item)
		{
			// Adding an object whose removal is still pending cancels that removal instead of
			// queueing an add. An add followed by a remove in the same frame is applied in that
			// order, so the object ends up absent.
			if (removeList.Contains(item))
			{
				removeList.Remove(item);
			}
			else
			{
				addList.Add(item);
			}
		}
		
		/// <summary>
		/// ステージオブジェクトを含むかどうか判定します。
		/// </summary>
		/// <param name="item">探すステージオブジェクト</param>
		/// <returns>含むならtrue。</returns>
		public bool	Contains(IStageObject item)
		{
			return stageObjects.Contains(item);
		}
	
		
		/// <summary>
		/// ステージオブジェクトの総数
		/// </summary>
		public int Count
		{
			get { return stageObjects.Count; }
		}
		
		/// <summary>
		/// ステージオブジェクトを捨てます
		/// </summary>
		/// <param name="item">捨てるステージオブジェクト</param>
		public void	Remove(IStageObject item)
		{
			removeList.Add(item);
		}
		
		/// <summary>
		/// ステージ上にあるすべてのステージオブジェクト
		/// </summary>
		public IStageObject[] Items
		{
			get { return stageObjects.ToArray(); }
		}
		
		/// <summary>
		/// n番目のステージオブジェクト
		/// </summary>
		/// <param name="index">オブジェクトのInndex（０からスタート）</param>
		public IStageObject Item(int index)
		{
			return stageObjects[index];
		}
		#endregion
		
		/// <summary>
		/// ステージオブジェクト達に更新命令を発します
		/// </summary>
		/// <param name="keyStatus">キーのフラグ状況</param>
		public virtual void Update(int keyStatus)
		{
			Update(keyStatus, null);
		}
		
		/// <summary>
		/// ステージオブジェクト達に更新命令を発します
		/// </summary>
		/// <param name="keyStatus">キーのフラグ状況</param>
		/// <param name="recs">衝突記録。（衝突処理を上書きできます）</param>
		/// <param name="deathLine">死のラインY（拡張やのでEventProcで好きなの指定できます！）</param>
		public virtual void Update(int keyStatus, List<collidedRecord> recs, int deathLine = 3000)
		{
			List<collidedRecord> collidedResults = new List<collidedRecord>();
			
			
			// When records are supplied, object updates and movement are skipped and only the
			// given records are dispatched.
			if(recs == null)
			foreach(var obj in stageObjects)
			{
				int vx, vy;
				//ステージオブジェクトに更新命令を発します
				obj.Update(keyStatus, out vx, out vy);
				
				//上で記録した位置と実際の位置が違っている場合は、移動処理を行います
				collidedResults.AddRange(move(obj, vx, vy));
				
				//落ちたらキラーン☆
				if (obj.Y > deathLine)
				{
					// Sent on every update while the object stays below the line, which is 3000
					// unless the caller passes another value.
					obj.SignalProc(SignalType.SIGKILL, 0, 0);
				}        
			}
			else
			{
				collidedResults.AddRange(recs);
			}
			
			//いろんなことを記録していたものを使い、イベントプロシージャを呼び出します
			foreach (var r in collidedResults)
			{
				bool collided = r.Direction != CollideDirection.NoCollided;
				// The mover gets Collided when its move was blocked in any direction, and Touched
				// otherwise. The other object hears BeCollided or BeTouched only if the mover's
				// handler returns true.
				var res = r.From.EventProc(collided ? EventType.Collided : EventType.Touched,
				                    r.To, r.Direction);
				if (res)
				{
					r.To.EventProc(collided ? EventType.BeCollided : EventType.BeTouched , 
					               r.From, r.Direction);
				}
			}
			
			//ここで追加待ちリストの内容を反映します
			foreach(var o in addList.ToArray())
			{
				//メインキャラクタはリストの一番後ろにあることを保証する
				if(stageObjects.Count > 0 && stageObjects[stageObjects.Count - 1] is MainCharacterStageObject && !(o is MainCharacterStageObject))
				{
					// Inserting before the last slot keeps the main character last, so it is
					// updated and drawn after objects added later.
					stageObjects.Insert(stageObjects.Count - 1, o);
				}
				else
				{
					stageObjects.Add(o);	
				}
			}
			
			//ここで削除待ちリストの内容を反映します
			removeList.ForEach(j => stageObjects.Remove(j));
			
			addList.Clear();
			removeList.Clear();
		}
		
		
		/// <summary>
		/// ステージオブジェクト達に描画命令を発します
		/// アンチエイリアスとか背景を描きたかったら上書きしましょう
		/// </summary>
		/// <param name="g">描写先のGraphicsオブジェクト</param>
		/// <param name="width">内部計算の幅</param>
		/// <param name="height">内部計算の高さ</param>
		public virtual void Draw(System.Drawing.Graphics g, int width, int height)
		{
			foreach(var obj in Items)
			{
				g.ResetTransform();
			
				g.TranslateTransform(obj.X, obj.Y);
				obj.Draw(g, obj.Width, obj.Height);
			}
		}
		
		private bool cleared = false;
		
		/// <summary>
		/// ステージコマンド・クリアコマンドが発令したときの処理。
		/// </summary>
		public void StageCommand_Clear()
		{
			if(!cleared)
			{
				// The cleared flag lets this stage start startStage only once, however often the
				// clear command fires.
				StageManager.RunStage(typeof(startStage));
				cleared = true;
			}
		}
		
		private StageCommand command = null; /// <summary>ステージコマンド。どこから発動しても使える処理</summary>
		public StageCommand Command
		{
			get
			{
				return command;
			}
			private set
			{
				command = value;
			}
		}
		
		/// <summary>
		/// その方向へ動かしたら当たるんかどうか
		/// </summary>
		/// <returns>あたるならtrue</returns>
		public bool IsOn(IStageObject obj, CollideDirection d)
		{
			int nx = obj.X, ny = obj.Y;
			IEnumerable<collidedRecord> items;
			
			// Flags combine, so Down|Right probes one pixel down and one pixel right. The result
			// is true only if a solid object overlaps at the probe position.
			if ((d & CollideDirection.Up) != 0) ny -= 1;
			if ((d & CollideDirection.Down) != 0) ny += 1;
			if ((d & CollideDirection.Left) != 0) nx -= 1;
			if ((d & CollideDirection.Right) != 0) nx += 1;
			
			return isCollided(obj, nx, ny, out items);
		}
		
		public bool IsOnObject (IStageObject obj, CollideDirection d, IStageObject block) {
			int nx = obj.X, ny = obj.Y;
			IEnumerable<collidedRecord> items;
			
			if ((d & CollideDirection.Up) != 0) ny -= 1;
			if ((d & CollideDirection.Down) != 0) ny += 1;
			if ((d & CollideDirection.Left) != 0) nx -= 1;
			if ((d & CollideDirection.Right) != 0) nx += 1;
			
			items = getCollidedObjects(obj, nx, ny);
			// Works like IsOn, but is true only when the given block itself is among the solid
			// objects at the probe position.
			return items.Where(p => !p.IsMounted).Any (p => p.To == block);
		}

		
		
		//衝突もの
		#region 衝突処理
		public class collidedRecord
		{
			public IStageObject From;
			public IStageObject To;
			public CollideDirection Direction;
			public bool IsMounted;
		}
		
		//移動処理とかをします
		protected IEnumerable<collidedRecord> move(IStageObject obj, int vx, int vy)
		{
			//自分の場所に衝突判定オブジェクトが存在しているか調べる。
			//とりあえず総当り
			
			IEnumerable<collidedRecord> items, il, iu;
			
			var px = Math.Abs(vx);
			var py = Math.Abs(vy);

			CollideDirection d = CollideDirection.NoCollided;
			
			bool blockedX = false;
			bool blockedY = false;
			
			var results = new List<collidedRecord>();
			
			if (vx == 0 && vy == 0)
				return new collidedRecord[0];
			
			// Walks the path in num equal steps along the longer axis. vx=6, vy=-3 gives six steps
			// of dx=1 and dy=-0.5, each trying x first and then y. The walk stops early once both
			// axes are blocked.
			var num = Math.Max(px, py);
			double dx = (double) vx / num;
			double dy = (double) vy / num;
			double x = obj.X, y = obj.Y;
			
			
			// Step-up height. For the main character, a blocked horizontal step is retried v
			// pixels higher, then 2v higher; with |dx|=1, v=3, so up to 6 pixels. Only if both
			// tries fail is y restored and x blocked.
			double v = (int)Math.Abs(dx) + 2;
			
			for (int i = 0; i < num && (!blockedX || !blockedY); i ++)
			{
				//横
				if(!blockedX && dx != 0)
				{
					x += dx;
					
					if ( isCollided(obj, x, y, out items) )
					{
						if (obj is MainCharacterStageObject)
						{
							y -= v;
							
							if (isCollided(obj, x, y, out iu))
							{
								y -= v;
								if (isCollided(obj, x, y, out il)) {
									
									y += v * 2;
									blockedX = true;
									
									// Backs x off to the position before the failed step, rounded
									// up.
									x = Math.Ceiling(x - dx);
								}
								iu = il;
							}
							
							items = iu;
						}
						else
						{
							blockedX = true;
							
							x = Math.Ceiling(x - dx);
						}
						
						// The side flag is set even when the character stepped up and kept moving.
						d |= dx > 0 ? CollideDirection.Right : CollideDirection.Left;
					}
					results.AddRange(items);
				}
				//縦
				if(!blockedY && dy != 0)
				{
					y += dy;
					
					if( isCollided(obj, x, y, out items) )
					{				
						y = Math.Ceiling(y - dy);
						blockedY = true;
						d |= (dy > 0 ? CollideDirection.Down : CollideDirection.Up);
					}
					results.AddRange(items);
				}
			}
			
			// Every record of this move gets the same combined direction, including records for
			// non-solid objects. Those therefore count as Collided whenever any blocking occurred
			// during the move.
			results.ForEach(r => { r.From = obj; r.Direction = d; });
			obj.X = (int)Math.Floor(x);
			obj.Y = (int)Math.Floor(y);
			return results.ToArray();
		}
		
		private bool isCollided(IStageObject obj, double x, double y, out IEnumerable<collidedRecord> items)
		{
			items = getCollidedObjects(obj, x, y);
			// Overlaps with non-solid (mounted) objects are returned in items but do not count as
			// a collision.
			return items.Where(p => !p.IsMounted).Count() > 0;
		}
		
		private bool isSolidObject(IStageObject item)
		{
			return item.CanCrash;
		}
		
		private IEnumerable<collidedRecord> getCollidedObjects(IStageObject obj, double x, double y)
		{
			foreach (var item in stageObjects)
			{
				if(item == obj)
					continue;
				
				// InCollideField is checked before Judge, and the moving object itself is skipped.
				if (obj.Range.InCollideField(x, y, item.Range))
				{
					if (obj.Range.Judge(x, y, item.Range))
					{
						yield return new collidedRecord(){To = item, IsMounted = !isSolidObject(item) };
					}
				}
			}
		}
		
		/// <summary>
		/// 指定したオブジェクトと衝突している全てのステージオブジェクトを列挙します。
		/// </summary>
		/// <returns>
		/// 衝突しているオブジェクト
		/// </returns>
		public IEnumerable<IStageObject> GetCollidedStageObjects(IStageObject obj)
		{
			// Returns both solid and non-solid overlaps at the object's current position.
			foreach (var item in getCollidedObjects(obj, obj.X, obj.Y))
			{
				yield return item.To;
			}
		}
		#endregion
	}
}
