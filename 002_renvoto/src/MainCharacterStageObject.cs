/*
 * Runs the player character. Each frame, Update turns key bits into horizontal acceleration, a
 * variable-height jump, camera scrolling and timed wave shots, and Draw picks a sprite from the
 * facing and a walk cycle. Level, HP and skill are not fields: they are entries in
 * StageManager.CurrentDataSet keyed by the active character number 31–34, so each property read
 * goes through that data set and follows a character switch. SignalProc applies damage, skill gain
 * and healing. When HP reaches zero it removes the object and starts either a continue prompt or,
 * in the final battle, a hand-over to the next ally still standing.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

namespace renvoto
{
	class MainCharacterStageObject : CharacterStageObject
	{
		const double SPEED_ADD = 0.2;
		const double SPEED_ADD_LAKE = 0.1;
		/// <summary>
		/// Used instead of the normal or lake rate when the pressed direction opposes the current
		/// speed, so turning around brakes four times faster than normal acceleration.
		/// </summary>
		const double SPEED_ADD_TURNING = 0.8;
		const double SPEED_SUB = 0.5;
		const double JUMP_POWER_ADDTIME = 10d;
		const int JUMP_POWER_LEVEL1 = 12;
		const int DEFAULT_HP_MAX = 100;
		const int SKILL_MAX_LEVEL1 = 50;
		int zKeyPressedTime = 0;
		/// <summary>
		/// Holds the value of zKeyPressedTime at the last shot. Releasing Z sets it to
		/// -weaponWaitTime, so the next press fires on its first frame.
		/// </summary>
		int weaponUsedTime = 0;
		int weaponWaitTime = 20;
		int damagedTime = 0;
		/// <summary>
		/// Set once HP drops to zero; SignalProc then ignores every later signal.
		/// </summary>
		bool dead = false;
		int animationCount = 0;
		PEarthquakeEffect effect = new PEarthquakeEffect();
		/// <summary>
		/// Character number seen on the previous hp read. It starts at -1, so the first read counts
		/// as a switch.
		/// </summary>
		int beforeCharacter = -1;

		public int character_number{
			get{
				// Flags are checked in a fixed order, so if several are set the lowest number
				// wins.
				if(StageManager.CurrentDataSet.GetInt("tail") > 0)
					return 31;
				else if(StageManager.CurrentDataSet.GetInt("dodo") > 0)
					return 32;
				else if(StageManager.CurrentDataSet.GetInt("babble") > 0)
					return 33;
				else if(StageManager.CurrentDataSet.GetInt("tokagon") > 0)
					return 34;
				else{
					// No flag is set, so this selects 31 and stores the flag so that later reads
					// agree.
					StageManager.CurrentDataSet.Set("tail",1);
					return 31;
				}
			}set{
				// Clears every other flag. A value outside 31–34 clears all four, and the next
				// read falls back to 31.
				StageManager.CurrentDataSet.Set("tail",(value == 31 ? 1 : 0));
				StageManager.CurrentDataSet.Set("dodo",(value == 32 ? 1 : 0));
				StageManager.CurrentDataSet.Set("babble",(value == 33 ? 1 : 0));
				StageManager.CurrentDataSet.Set("tokagon",(value == 34 ? 1 : 0));
			}
		}

		private int jumpPower{
			get{
                 switch(level) {
                    case 1: return JUMP_POWER_LEVEL1;
                    case 2: return 14;
                    case 3: return 18;
					default:
						return JUMP_POWER_LEVEL1;
                 }
			}
		}

		public int hp {
			get {
				int r = StageManager.CurrentDataSet.GetInt("MainCharacter"+character_number+"HP");
				// HP is refilled only on the first read after a character switch, and only if the
				// stored value is 0. A stored negative value is returned as is.
				if(this.beforeCharacter != character_number){
					beforeCharacter = character_number;
					if(r == 0){
						StageManager.CurrentDataSet.Set("MainCharacter"+ this.character_number +"HP",this.max_hp);
						return this.max_hp;
					}
				}
				return r;
			}
			set {
				StageManager.CurrentDataSet.Set("MainCharacter"+ this.character_number +"HP",value);
			}
		}
		
		public int max_hp{
			get{
                 switch(level) {
                    case 1: return 30;
                    case 2: return 50;
                    case 3: return DEFAULT_HP_MAX;
					default:
						return 30;
                 }
			}
		}
		public int skill{
			get{
				return StageManager.CurrentDataSet.GetInt("MainCharacter"+ this.character_number +"Skill");
			}set{
				StageManager.CurrentDataSet.Set("MainCharacter"+ this.character_number +"Skill",value);
			}
		}
		
		public int nextLevelSkill{
			get{
                 switch(this.level) {
                    case 1: return 25;
                    case 2: return SKILL_MAX_LEVEL1;
					default:
						// Level 3 never reaches this value, and SIGUPSKILL also stops adding skill
						// at level 3.
						return 999999999;
                 }
			}
		}
		
		public int level{
			get{
				int lv = StageManager.CurrentDataSet.GetInt("MainCharacter"+ this.character_number +"Level");
				// A missing or non-positive stored level reads as 1.
				return lv > 0 ? lv : 1;
			}set{
				StageManager.CurrentDataSet.Set("MainCharacter"+ this.character_number +"Level",value);
			}
		}

		int moveSpeedMax {get{ return 8;}}

		protected direction moveDirection = direction.Null;

		int jumpCount = -1;
		/// <summary>
		/// Starts true, so X must be released once after spawning before the first jump.
		/// </summary>
		bool jumpKeyPushed = true;

		public MainCharacterStageObject(int x, int y, Stage stg) : base(x, y, stg)
		{
			isFloating = false;
			moveDirection = direction.Right;
			this.Range = new FreeRectangleCollideRange(this);
			((FreeRectangleCollideRange)this.Range).Rect = new RectangleF(5f,1f,22f,31f);

			// Only missing entries are seeded, so a character re-created on a new stage keeps its
			// stored level and HP.
			if(!StageManager.CurrentDataSet.Contains("MainCharacter"+character_number+"Level")){
				this.level = 1;
			}
			if(!StageManager.CurrentDataSet.Contains("MainCharacter"+ character_number +"HP")){
				this.hp = max_hp;
			}
		}

		#region IStageObject メンバ
		public override void Update(int keyStatus, out int vx, out int vy)
		{
			base.Update(keyStatus,out vx,out vy);
			//移動方向(speedX)を変更
			if ((keyStatus & KEY_LEFT) != 0) {
				moveDirection = direction.Left;
				// Example: moving right at 3.0 and pressing left gives 2.2, while from rest it
				// gives -0.2, or -0.1 on a lake stage.
				speedX -= speedX > 0 ? SPEED_ADD_TURNING : owner.IsLake ? SPEED_ADD_LAKE: SPEED_ADD;
			}else if((keyStatus & KEY_RIGHT) != 0){
				moveDirection = direction.Right;
				speedX += speedX < 0 ? SPEED_ADD_TURNING : owner.IsLake ? SPEED_ADD_LAKE: SPEED_ADD;
			}else{
				if(speedX > 0){
					// Friction of 0.5 per frame, clamped so speed stops at 0 instead of
					// overshooting; for example, 0.3 becomes 0.
					if((speedX -= SPEED_SUB) < 0)
						speedX = 0;
				}
				if(speedX < 0){
					if((speedX += SPEED_SUB) > 0)
						speedX = 0;
				}
			}
			//速度上限を守る
			if(speedX > moveSpeedMax) speedX = moveSpeedMax;
			if(speedX < -moveSpeedMax) speedX = -moveSpeedMax;

			//ジャンプ
			if ((keyStatus & KEY_X) != 0) {
				// The jump starts only while grounded and after the key has been released since
				// the last jump, so holding X does not bounce.
				if(this.isSet && !jumpKeyPushed){
					//ジャンプ
					speedY = -(jumpPower / 2);
					// jumpCount values 0 to 9 allow ten frames of extra lift while X stays held;
					// -1 marks no jump boost in progress.
					jumpCount = 0;
					jumpKeyPushed = true;
					MainForm.PlayEffectSound("jump",false);
				}else{
					//ジャンプ継続
					if(jumpCount < JUMP_POWER_ADDTIME && jumpCount != -1){
						// JUMP_POWER_ADDTIME is a double, so this boost is fractional. At level 1
						// the jump starts at -6 (12/2) and adds -0.6 per frame for up to ten
						// frames, doubling the launch speed if X is held throughout.
						speedY -= (jumpPower / 2)/JUMP_POWER_ADDTIME;
						jumpCount++;
					}
				}
			}else{
				jumpCount = -1;
				jumpKeyPushed = false;
			}

			//移動!!
			vx = (int)speedX;
			vy = (int)speedY;

			//スクロール
			owner.Command.ScrollStageCommand(this.X + (moveDirection == direction.Left ? -100 : 100),this.Y - 40);
			//攻撃
			if ((keyStatus & KEY_Z) != 0) {
				// This check runs before the counter increments, so with the 20-frame wait a held
				// Z fires at press counts 0, 20, 40 and so on.
				if(zKeyPressedTime - weaponUsedTime >= weaponWaitTime){
					//どどとん波(ワイド)
					int xplus;
					xplus = this.X + (moveDirection == direction.Left ? -32 : 32 );
					WaveBombStageObject bw;
					// The level picks the wave's arguments. Level 1 passes false and 2, level 2
					// passes false and 3, and any higher level passes true and 5; the wave spawns
					// 32 px ahead in the facing direction.
					if(this.level == 1){
						bw = new WaveBombStageObject(xplus,this.Y,owner,this, moveDirection==direction.Right,false,2);
					}else if(this.level == 2){
						bw = new WaveBombStageObject(xplus,this.Y,owner,this, moveDirection==direction.Right,false,3);
					}else{
						bw = new WaveBombStageObject(xplus,this.Y,owner,this, moveDirection==direction.Right,true,5);
					}
					BombStageObject.Go(bw);
					MainForm.PlayEffectSound("shot",false);
					weaponUsedTime = zKeyPressedTime;
				}
			}
			if ((keyStatus & KEY_Z) != 0) {
				zKeyPressedTime++;
			}else{
				zKeyPressedTime = 0;
				weaponUsedTime = -weaponWaitTime;
			}

		}

		public override void Draw(System.Drawing.Graphics g, int width, int height)
		{
			// The damage blink is timed in milliseconds, not frames: for one second after a hit,
			// drawing is skipped whenever the elapsed time mod 4 is 0 or 1.
			if(Environment.TickCount - damagedTime < 1000) if((Environment.TickCount - damagedTime)%4 < 2) return;

			// The sprite name is the character number, a facing digit and a frame; for example,
			// "311-2" is character 31 facing right mid-stride.
			string picNamePrefix = this.character_number.ToString();

			if(moveDirection == direction.Left){
				picNamePrefix += "0-";
			}else{
				picNamePrefix += "1-";
			}

			// Moving frames cycle 1, 2, 1, 3 for ten draws each. The counter advances only on
			// draws that the blink does not skip.
			if(speedX == 0)
				picNamePrefix += "1";
			else
				picNamePrefix += animationCount < 10 ? "1" : animationCount < 20 ? "2" : animationCount < 30 ? "1" : "3";

			animationCount++;
			if(animationCount >= 40) animationCount = 0;

			g.DrawImage(ImageManager.Search(picNamePrefix),0,0);
		}

		public override bool EventProc(EventType type, IStageObject sender, CollideDirection direction)
		{
			if(type == EventType.Collided) {
				// Zeroing speedX on side hits stops built-up speed from pushing into a wall and
				// carrying over past it.
				if(direction == CollideDirection.Left || direction == CollideDirection.Right) {
					speedX = 0;
				}
			}
			return base.EventProc(type, sender, direction);
		}

		public override void SignalProc(SignalType type, int arg1, int arg2)
		{
			if(dead) return;
			switch(type){
				//ダメージを食らった
				case SignalType.SIGDAMAGE:
					// Each accepted hit gives one second of invulnerability; damage above 999
					// bypasses it.
					if(Environment.TickCount - damagedTime > 1000 || arg1 > 999) {
						hp -= arg1;
						damagedTime = Environment.TickCount;
						
						this.skill-=1;
						if(this.skill < 0){
							if(this.level == 1){
								this.skill = 0;
							}else{
								this.level-=1;
								// nextLevelSkill is read after the level drops, so the missing
								// skill is taken from the lower level. For example, level 2 with
								// skill 0 becomes level 1 with skill -1 + 25 = 24.
								this.skill += this.nextLevelSkill;
								MainForm.PlayEffectSound("leveldn",true);
							}
						}
					}
					break;
				case SignalType.SIGUPSKILL:
					if(level < 3){
						this.skill += arg1;
						// Only one level is gained per signal. For example, level 1 at skill 20
						// receiving 10 reaches 30, keeps 5, becomes level 2 and refills HP to 50.
						if(this.skill >= this.nextLevelSkill){
							this.skill -= this.nextLevelSkill;
							this.level++;
							this.hp = this.max_hp;
							MainForm.PlayEffectSound("levelup",true);
						}
					}
					break;
				case SignalType.SIGHEAL:
					this.hp += arg1;
					if(this.hp > this.max_hp){
						this.hp = this.max_hp;
					}
					break;
				default:
					break;
			}
			if(hp <= 0 && dead == false){
				dead = true;
				
				// Without the lastfighting flag, death offers continue (result 0, HP refilled) or
				// a return to the start menu (result 1).
				if(StageManager.CurrentDataSet.GetInt("lastfighting") == 0){
					SelectStoryBoard b;
					
					b = new SelectStoryBoard("コンティニューしますか？"
					                         ,400,150,230,140
					                         ,null,null,"はい","いいえ");
					b.OnStoryEnded += delegate(IStoryboard storyboard){
						if(((SelectStoryBoard)storyboard).Result == 0){
							hp = max_hp;
							StageManager.Continue();
						}else if(((SelectStoryBoard)storyboard).Result == 1){
							StageManager.RunStage(typeof(startMenuStage),-1,-1,null);
						}
					};

					owner.Command.MainCharacterDiedCommand();
					MainForm.PlaySound("");
					MainForm.PlayEffectSound("die",false);
					owner.Remove(this);
					
					IStoryboard sb;
					// The death message is chained ahead of the continue choice b.
					sb = new Storyboard(new MessageStoryBoard("死 ん で し ま っ た ・ ・ ・ ・ 。\n"),b);
					sb.Run();
				}else{
					StoryEndedEventHandler g = null;
					SelectStoryBoard b;
					// Captured by the delegate g, which reads it when the story ends, so the value
					// assigned after g is created still applies.
					int new_character_number = 31;
					
					b = new SelectStoryBoard("もう一度チャレンジしますか？"
					                         ,400,150,230,140
					                         ,null,null,"チャレンジする","コンティニューする");
					// Used once all four have fallen. Result 0 reloads the final battle, clears
					// every lfdead flag and sets TaizanbokuHP to 40; result 1 continues.
					b.OnStoryEnded += delegate(IStoryboard storyboard){
						hp = max_hp;
						if(((SelectStoryBoard)storyboard).Result == 1){
							StageManager.Continue();
						}else if(((SelectStoryBoard)storyboard).Result == 0){
							StageManager.RunStage("lastbattle7",-1,-1,null);
							StageManager.CurrentDataSet.Set("lfdead31",0);
							StageManager.CurrentDataSet.Set("lfdead32",0);
							StageManager.CurrentDataSet.Set("lfdead33",0);
							StageManager.CurrentDataSet.Set("lfdead34",0);
							StageManager.CurrentDataSet.Set("TaizanbokuHP",40);
						}
					};
					
					owner.Command.MainCharacterDiedCommand();
					MainForm.PlaySound("");
					MainForm.PlayEffectSound("die",false);
					owner.Remove(this);
					// Marks the current character as fallen before checking whether any of the
					// four remain.
					StageManager.CurrentDataSet.Set("lfdead"+character_number,1);
					
					IStoryboard sb;
					if(	StageManager.CurrentDataSet.GetInt("lfdead31") == 0 ||
					   	StageManager.CurrentDataSet.GetInt("lfdead32") == 0 ||
					   	StageManager.CurrentDataSet.GetInt("lfdead33") == 0 ||
					   	StageManager.CurrentDataSet.GetInt("lfdead34") == 0){
						SelectStoryBoard c;
						c = new SelectStoryBoard("も う だ め だ ・ ・ ・ 。\nあ と は 頼 ん だ ・ ・ ・\n"
					                         ,400,150,230,140
					                         ,null,null,"次の仲間へ");
						g = delegate(IStoryboard storyboard){
							// hp is written before character_number changes, so this refills the
							// fallen character. The new character is refilled by the hp getter's
							// switch check if its stored HP reads 0.
							hp = max_hp;
							StageManager.RunStage("lastbattle7",-1,-1,null);
							character_number = new_character_number;
						};
						c.OnStoryEnded += g;
						sb = new Storyboard(c);
					}else{
						sb = new Storyboard(new MessageStoryBoard("全 滅 し て し ま っ た ・ ・ ・ ・ 。\n"),b);
					}
					// Picks the lowest-numbered ally still standing; for example, after 31 falls
					// this gives 32.
					if(StageManager.CurrentDataSet.GetInt("lfdead31") == 0){
						new_character_number = 31;
					}else if(StageManager.CurrentDataSet.GetInt("lfdead32") == 0){
						new_character_number = 32;
					}else if(StageManager.CurrentDataSet.GetInt("lfdead33") == 0){
						new_character_number = 33;
					}else if(StageManager.CurrentDataSet.GetInt("lfdead34") == 0){
						new_character_number = 34;
					}
					sb.Run();
				}
			}
			// Runs for every signal, including the one that just killed the character.
			base.SignalProc(type, arg1, arg2);
		}

		#endregion
		protected enum direction{
			Left = 2, Right = 1, Null = 0
		}
	}
}
