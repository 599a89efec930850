/*
 * Drives a live MainForm frame by frame through the Game helpers. Each test starts the game, runs
 * a stage written inline or to a file, and presses keys through the form's key events. It then
 * reads public or private state of the stage objects. Positions are in pixels with 32 per tile, so
 * 13 * 32 is the top of row 13. The tests share StageManager's static stage and flags and files in
 * the program folder, and the assembly attribute in Game runs them one at a time.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace renvoto.Tests
{
    /// <summary>Playing a stage: keys, movement, enemies, items, death.</summary>
    public class PlayTests
    {
        /// <summary>
        /// Runs the stage, then waits 60 more frames so the character has landed before any key is
        /// pressed.
        /// </summary>
        static MainCharacterStageObject Landed(MainForm form, string stgai)
        {
            var character = (MainCharacterStageObject)Game.Run(form, stgai).MainCharacter;
            Game.Ticks(form, 60);
            return character;
        }

        [Fact]
        public void ArrowsWalkXJumpsZShootsAWaveAndTheHpWidgetShows()
        {
            var form = Game.Start();
            var character = Landed(form, Game.Flat);
            // The HP widget of an StgAiStage must be among the form's widgets while the stage
            // plays.
            Assert.True(form.Widghets.Contains(((StgAiStage)StageManager.AvailableStage).HPWidghet));
            int x = character.X;
            // Thirty idle frames separate the moves, so the motion of one move does not carry into
            // the next reading.
            Game.Hold(form, Keys.Right, 20);
            Assert.True(character.X > x);
            Game.Ticks(form, 30);
            x = character.X;
            Game.Hold(form, Keys.Left, 20);
            Assert.True(character.X < x);
            Game.Ticks(form, 30);
            int y = character.Y;
            // X is held for 5 frames and Y must drop, which on screen is upward. After 60 more
            // frames the character is expected back at the same Y.
            Game.Hold(form, Keys.X, 5);
            Assert.True(character.Y < y);
            Game.Ticks(form, 60);
            Assert.Equal(y, character.Y);
            Assert.Null(Game.Find<WaveBombStageObject>());
            // No wave is on the stage before Z is pressed, and a single frame of Z is enough to
            // create one.
            Game.Hold(form, Keys.Z, 1);
            Assert.NotNull(Game.Find<WaveBombStageObject>());
        }

        [Fact]
        public void KeysComeFromKeySettingAndAShortFileGivesTheDefaultsForAllSix()
        {
            string path = Path.Combine(Application.StartupPath, "key.setting");
            // key.setting lists six key codes, one per line. With this file Right must no longer
            // walk, while Keys.D, code 68 on the fourth line, walks right.
            File.WriteAllText(path, "87\n83\n65\n68\n74\n75\n");
            try
            {
                var form = Game.Start();
                var character = Landed(form, Game.Flat);
                int x = character.X;
                Game.Hold(form, Keys.Right, 20);
                Assert.Equal(x, character.X);
                Game.Hold(form, Keys.D, 20);
                Assert.True(character.X > x);

                // A file of only two lines must give back the default keys for all six, so Up and
                // Z work on the title menu again, and this choice leaves the form disposed.
                File.WriteAllText(path, "87\n83\n");
                form = Game.Start();
                Game.Press(form, Keys.Up);
                Game.Down(form, Keys.Z);
                form.Tick(false);
                Assert.True(form.IsDisposed);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void BlocksStopAFallAndAWallAndTheCharacterStepsUpALedge()
        {
            // The .stage text gives the size in pixels, the symbols, the tile rows and then the
            // placements. The placement puts block 232 at tile (14, 13), moved 0 right and 28
            // down, so its top is 13 * 32 + 28 = 444, which is 4 pixels above the floor row at
            // 448.
            string path = Path.Combine(Application.StartupPath, "stgs", "test.stage");
            // A ledge 4 pixels high at column 14, then a wall at column 15.
            File.WriteAllText(path, "640,480\n\nB=232\n\n"
                + string.Concat(System.Linq.Enumerable.Repeat("                    \n", 13))
                + "B              B    \nBBBBBBBBBBBBBBBBBBBB\n\n232:_,14,13,0,28\n");
            var form = Game.Start();
            // FreeStage.FileName is set before the run, so the stage started next reads the file
            // written above.
            FreeStage.FileName = path;
            StageManager.RunStage(typeof(FreeStage));
            Game.Ticks(form, Game.Wipe + 60);
            var character = StageManager.AvailableStage.MainCharacter;
            // After the wipe and 60 frames the character stands on the floor, with Y at the top of
            // row 13.
            Assert.Equal(13 * 32, character.Y);
            Game.Hold(form, Keys.Right, 90);
            // Walking right for 90 frames must carry the character onto the ledge, 4 pixels
            // higher: 13 * 32 - 4 = 412.
            Assert.Equal(13 * 32 - 4, character.Y);
            int x = character.X;
            // The wall stops the character: x ends between 14 * 32 - 27 = 421 and 15 * 32 - 27 =
            // 453, and another 20 frames of Right leave x unchanged.
            Assert.InRange(x, 14 * 32 - 27, 15 * 32 - 27);
            Game.Hold(form, Keys.Right, 20);
            Assert.Equal(x, character.X);
        }

        [Fact]
        public void AnEnemyHurtsDiesToShotsAndDropsASkillItemThatRaisesTheSkill()
        {
            var form = Game.Start();
            // The enemy stands between two walls on the player's row. Within the 60 frames Landed
            // waits, it must have brought hp below 30.
            var character = Landed(form, "#Background=black\n:B=232\n:E=410\n#CurrentY=13\nB     E    B\nBBBBBBBBBBBB\n");
            Assert.True(character.hp < 30);
            // Shoots in 20-frame bursts for at most 600 frames, and stops early once no enemy of
            // that type is found.
            for (int i = 0; i < 600 && Game.Find<AkudamaCharacterStageObject>() != null; i += 20)
                Game.Hold(form, Keys.Z, 20);
            Assert.Null(Game.Find<AkudamaCharacterStageObject>());
            var skill = Game.Find<SkillItemStageObject>();
            Assert.NotNull(skill);
            Game.Ticks(form, 30);
            // After 30 idle frames the character is put 48 pixels to one side of the dropped item
            // and walked back across it. For an item at x 100 it starts at 148 and walks left, and
            // touching the item must raise skill to 1.
            character.X = skill.X < 160 ? skill.X + 48 : skill.X - 48;
            Game.Hold(form, skill.X < 160 ? Keys.Left : Keys.Right, 20);
            Assert.Equal(1, character.skill);
        }

        [Fact]
        public void TheBearBossDropsRocksWhileItStandsThenWalksForARandomTime()
        {
            var form = Game.Start();
            var stage = Game.Run(form, "#Background=black\n:B=232\n:K=520\n#CurrentY=10\n            K\n#CurrentY=13\nBBBBBBBBBBBBBBBBBBBB\n");
            ((MainCharacterStageObject)stage.MainCharacter).hp = 100000;
            // The character's hp was raised to 100000 so it outlasts the rocks. The bear is read
            // through its private fields.
            var bear = Game.Find<BadBearCharacterStageObject>();
            // Ticks while moveState reads Stop, for at most 200 frames. By the time the loop ends,
            // a rock must be on the stage.
            for (int i = 0; i < 200 && Game.Field(typeof(BadBearCharacterStageObject), bear, "moveState").ToString() == "Stop"; i++)
                form.Tick(false);
            Assert.NotNull(Game.Find<RakusekiBombStageObject>());
            form.Tick(false);
            // One frame later the walk length in stateCountLimit must lie within 500..1200. The
            // walk length is random, so only this range is asserted.
            Assert.InRange((int)Game.Field(typeof(BadBearCharacterStageObject), bear, "stateCountLimit"), 500, 1200);
        }

        [Fact]
        public void SkillRaisesTheLevelAndHitsLowerIt()
        {
            var form = Game.Start();
            var character = Landed(form, Game.Flat);
            // Skill comes as SIGUPSKILL signals: 24 points give level 1, and 3 more give level 2
            // with skill 2 and hp 50.
            character.SignalProc(SignalType.SIGUPSKILL, 24, 0);
            Assert.Equal(1, character.level);
            character.SignalProc(SignalType.SIGUPSKILL, 3, 0);
            Assert.Equal(2, character.level);
            Assert.Equal(2, character.skill);
            Assert.Equal(50, character.hp);
            // hp is set high so the hits below change only skill and level. Two hits of 1000 drain
            // skill to 0, and a third drops the level to 1 and leaves skill at 24.
            character.hp = 10000;
            character.SignalProc(SignalType.SIGDAMAGE, 1000, 0);
            character.SignalProc(SignalType.SIGDAMAGE, 1000, 0);
            Assert.Equal(0, character.skill);
            character.SignalProc(SignalType.SIGDAMAGE, 1000, 0);
            Assert.Equal(1, character.level);
            Assert.Equal(24, character.skill);
        }
        [Fact]
        public void ItemsHealSaveSwitchWarpAndTheStageEdgeLeads()
        {
            // The save file is removed before and after, so ExistsSaveData reports only the save
            // made in this test.
            File.Delete(StageManager.SaveFileName);
            try
            {
                var form = Game.Start();
                // The row '  H S W P' puts the heal item in column 2, the save point in 4, the
                // switch in 6 and the warp in 8. The test moves the character to those columns
                // times 32 and presses Down. The switch is given flag sw and value 1, and the warp
                // x 400.
                var stage = Game.Run(form, "#Background=black\n#RightStage=mori-ie1\n:B=232\n:H=702:5\n:S=925\n:W=926:sw,1\n:P=924:400,64\n"
                    + "#CurrentY=13\n  H S W P\nBBBBBBBBBBBBBBBBBBBB\n");
                var character = (MainCharacterStageObject)stage.MainCharacter;
                character.hp = 10;
                Game.Ticks(form, 60);
                // Within 60 frames hp 10 must reach 15, the heal item's parameter being 5.
                Assert.Equal(15, character.hp);

                character.X = 4 * 32;
                Game.Press(form, Keys.Down);
                Game.Answer(form);
                Assert.True(StageManager.ExistsSaveData);

                character.X = 6 * 32;
                Game.Press(form, Keys.Down);
                Game.Answer(form);
                Assert.Equal(1, StageManager.CurrentDataSet.GetInt("sw"));

                character.X = 8 * 32;
                Game.Press(form, Keys.Down);
                // The 45 frames let the warp move the character to x 400.
                Game.Ticks(form, 45);
                Assert.Equal(400, character.X);

                // From x 600, a 20-frame walk right crosses the stage edge, and #RightStage must
                // start another stage.
                character.X = 600;
                Game.Hold(form, Keys.Right, 20);
                Assert.NotSame(stage, StageManager.AvailableStage);
            }
            finally
            {
                File.Delete(StageManager.SaveFileName);
            }
        }

        [Fact]
        public void DeathAsksToContinueOrGoBackToTheTitle()
        {
            File.Delete(StageManager.SaveFileName);
            var form = Game.Start();
            // The stage has no floor, so within 150 frames the character must die and a modal
            // dialog must ask how to go on.
            Game.Run(form, "#Background=black\n");
            Game.Ticks(form, 150);
            Assert.True(form.Widghets.HasModal);
            // Choice 1 goes back to the title menu. Below, choice 0 continues into a stage that
            // has a door.
            Game.Answer(form, 1);
            Assert.IsType<startMenuStage>(StageManager.AvailableStage);

            Game.Run(form, "#Background=black\n");
            Game.Ticks(form, 150);
            Game.Answer(form, 0);
            Game.Ticks(form, Game.Wipe);
            Assert.NotNull(Game.Find<DoorItemStageObject>());
        }

        [Fact]
        public void InTheLastFightTheNextTeammateTakesOver()
        {
            var form = Game.Start();
            // With lastfighting set, death must hand play to the next teammate: the flags lfdead31
            // and dodo become 1 and the new character is on the stage.
            StageManager.CurrentDataSet.Set("lastfighting", 1);
            Game.Run(form, "#Background=black\n");
            Game.Ticks(form, 150);
            Game.Answer(form);
            Game.Ticks(form, Game.Wipe);
            Assert.Equal(1, StageManager.CurrentDataSet.GetInt("lfdead31"));
            Assert.Equal(1, StageManager.CurrentDataSet.GetInt("dodo"));
            Assert.NotNull(Game.Find<TaisanbokunoSeiCharacterStageObject>());
        }

        [Fact]
        public void StageChangesWipeThroughTheMaskAndAFallingRockShakesTheScreen()
        {
            var form = Game.Start();
            StageManager.RunStage("mori-short");
            // RunStage starts the wipe effect at once, and after Game.Wipe frames no effect
            // remains.
            Assert.IsType<UniversalTransChangingEffect>(form.Effects.AvailableEffect);
            Game.Ticks(form, Game.Wipe);
            Assert.IsType<NoEffect>(form.Effects.AvailableEffect);

            Game.Run(form, "#Background=black\n:B=232\n:R=861\n#CurrentY=2\n   R\n#CurrentY=14\nBBBBBBBBBBBBBBBBBBBB\n");
            // The rock starts in row 2, far above the floor. Up to 120 frames are given for its
            // landing to start the earthquake effect.
            for (int i = 0; i < 120 && !(form.Effects.AvailableEffect is PEarthquakeEffect); i++) form.Tick(false);
            Assert.IsType<PEarthquakeEffect>(form.Effects.AvailableEffect);
        }

        [Fact]
        public void MusicPlaysFromMusicsAndEffectSoundsFromSounds()
        {
            var form = Game.Start();
            // The player is a private field of the form. The title must play 006.wav on repeat, a
            // stage with #BackgroundMusic=000 switches to 000.wav, and a stage without that line
            // keeps the current track.
            var player = (musicPlayer)Game.Field(typeof(MainForm), form, "musicPlayer1");
            Assert.EndsWith("006.wav", player.Source.OriginalString);
            Assert.True(player.Repeat);
            Game.Run(form, "#Background=black\n#BackgroundMusic=000\n");
            Assert.EndsWith("000.wav", player.Source.OriginalString);
            Game.Run(form, "#Background=black\n");
            Assert.EndsWith("000.wav", player.Source.OriginalString);

            // effectSoundBuf is static, hence the null owner. It is drained first so the checks
            // below start from an empty queue.
            var queue = (System.Collections.Generic.List<string>)Game.Field(typeof(MainForm), null, "effectSoundBuf");
            WaitFor(form, () => queue.Count == 0);
            // An unknown name adds nothing. 'jump' adds one path ending in jump.wav, and the
            // game's loop then empties the queue again.
            MainForm.PlayEffectSound("nosuch");
            Assert.Empty(queue);
            MainForm.PlayEffectSound("jump");
            Assert.EndsWith("jump.wav", Assert.Single(queue));
            WaitFor(form, () => queue.Count == 0);
            Assert.Empty(queue);
        }

        /// <summary>Runs the game's loop for up to three seconds until the condition holds.</summary>
        static void WaitFor(MainForm form, System.Func<bool> done)
        {
            // DoEvents runs queued window messages between frames. The loop returns as soon as
            // done() holds, and after 100 rounds it returns quietly, leaving the caller's assert
            // to fail.
            for (int i = 0; i < 100 && !done(); i++)
            {
                form.Tick(false);
                Application.DoEvents();
                System.Threading.Thread.Sleep(30);
            }
        }
    }
}
