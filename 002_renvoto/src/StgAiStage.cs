/*
 * Builds a scrollable stage from a text file, then drives its background and its flag-gated
 * objects while it runs. The constructor first calls loadAiFile, which reads the file in one pass.
 * Attribute lines fill a PropertyVal, symbol lines map characters to object IDs, parameters and
 * flag conditions, pipe lines build Storyboard scripts, and every other line is a map row whose
 * characters become objects on a 32-pixel grid. The constructor then applies the properties: main
 * character, scroll range, edge jump items, background, music and HP widget. Draw tiles the
 * background at half the scroll speed, and Update adds or removes the flag-gated objects each
 * frame from values in StageManager.CurrentDataSet.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace renvoto
{
    /// <summary>
    /// meldanix_g2 AiStage拡張ステージです
    /// AiStage外部ファイル内で定義した属性値を固定で使う事が出来るようになりました
    /// 
    /// </summary>
    class StgAiStage : ScrollableStage
    {
        /// <summary>
        /// The constructor always creates it, but adds it to the form's widgets only when the file
        /// leaves NoWidghet unset.
        /// </summary>
        public HPWidghet HPWidghet { get; private set; }

        /// <summary>
        /// Objects whose symbol carries a flag condition, mapped to that condition string, such as
        /// key&amp;!door. loadAiFile puts them here instead of on the stage, and Update alone adds
        /// them and removes them.
        /// </summary>
        Dictionary<IStageObject, string> flaggedStageObjects = new Dictionary<IStageObject, string>();
        /// <summary>
        /// The name from the Background attribute. Draw treats black, rain-boss and a rain: prefix
        /// specially and looks every other value up as an image.
        /// </summary>
        string backPict = "";

        /// <summary>
        /// Stage attributes with their defaults; a field changes only when a # line in the file
        /// names it.
        /// </summary>
        class PropertyVal
        {
            public bool EnableMainCharacter = true;
            public int MainCharacterLocationX = 64;
            public int MainCharacterLocationY = 64;
            public string Background = "";
            public string BackgroundMusic = "*";
            public int Width = 640; //ステージ通常サイズ横
            public int Height = 480; //ステージ通常サイズ縦
            /// <summary>
            /// An empty stage name means no jump items are placed on that edge. The -1 points are
            /// passed unchanged to the jump items when the file gives no coordinates.
            /// </summary>
            public string LeftStg = "";
            public int LeftStagePointX = -1;
            public int LeftStagePointY = -1;
            public string RightStg = "";
            public int RightStagePointX = -1;
            public int RightStagePointY = -1;
            public bool NoWidghet = false;
        }

        /// <summary>
        /// Frame counter for the rain animations, shared by both rain paths in Draw. Values 0 to 5
        /// pick frame 2 and 6 to 10 pick frame 1, so one cycle spans 11 draws.
        /// </summary>
        int animcnt = 0;

        public StgAiStage(string aiFileName)
            : base()
        {
            // loadAiFile runs first because everything below depends on its properties. It has
            // already added the map objects to the stage before the main character is added here.
            PropertyVal prop = loadAiFile(aiFileName);
            if (prop.EnableMainCharacter)
            {
                MainCharacter = new MainCharacterStageObject(prop.MainCharacterLocationX, prop.MainCharacterLocationY, this);
                Add(MainCharacter);
            }

            // Only the part after the last backslash is checked. With no backslash, LastIndexOf
            // gives -1 and the whole name is used, so stages\mizuumi2.txt and mizuumi2.txt both
            // mark the stage as a lake.
            if (aiFileName.Substring(aiFileName.LastIndexOf('\\') + 1).Contains("mizuumi"))
                this.IsLake = true;

            ScrollRangeX = prop.Width;
            ScrollRangeY = prop.Height;

            if (prop.LeftStg != "")
            {

                // A column of jump items just outside the left edge, one every 32 pixels down the
                // stage height. Height 480 gives 15 items at y 0 to 448.
                for (int i = 0; i < prop.Height; i += 32)
                {
                    Add(new TouchStageJumpItemStageObject(-32, i, this, prop.LeftStg, prop.LeftStagePointX, prop.LeftStagePointY));
                }
            }

            if (prop.RightStg != "")
            {

                // The right column sits at x = Width, just past the last 32-pixel column of the
                // stage.
                for (int i = 0; i < prop.Height; i += 32)
                {
                    Add(new TouchStageJumpItemStageObject(prop.Width, i, this, prop.RightStg, prop.RightStagePointX, prop.RightStagePointY));
                }
            }
            backPict = prop.Background;
            // The default * means no PlaySound call is made for this stage.
            if (prop.BackgroundMusic != "*")
            {
                MainForm.PlaySound(prop.BackgroundMusic);
            }

            this.HPWidghet = new HPWidghet((MainCharacterStageObject)MainCharacter);
            if (!prop.NoWidghet)
                MainForm.form.Widghets.Add(this.HPWidghet);
        }

        /// <summary>
        /// Reads the stage file in one pass and returns its attributes. Along the way it adds map
        /// objects to the stage, fills flaggedStageObjects, and logs malformed lines as warnings
        /// before carrying on. Symbols and scripts must be defined above the map rows that use
        /// them, since each row is resolved as it is read. Exceptions are not caught from int.Parse
        /// in Stage commands, from ImageManager.Search in CharacterMessage commands, or from
        /// duplicate symbol keys, and any of them ends the load.
        /// </summary>
        private PropertyVal loadAiFile(string aiFileName)
        {
            Debug.WriteLine("#STGAI: Loading... :" + aiFileName);
            PropertyVal prop = new PropertyVal();
            // The grid origin for map rows, in 32-pixel cells. The CurrentX and CurrentY
            // attributes move it, and currentY also advances by one after each map row.
            int currentY = 0;
            int currentX = 0;
            StreamReader sr = new StreamReader(aiFileName);
            // Per-symbol tables keyed by the first character of the symbol name: object ID,
            // parameter string, flag condition, and for ID 999 the script built from the pipe
            // lines that follow.
            Dictionary<char, int> chars = new Dictionary<char, int>();
            Dictionary<char, string> symbolParams = new Dictionary<char, string>();
            Dictionary<char, string> flags = new Dictionary<char, string>();
            Dictionary<char, Storyboard> script = new Dictionary<char, Storyboard>();
            // currentScript is non-null only between a 999 symbol line and the next line that is
            // neither blank, a comment nor a pipe line.
            char scriptName = new char();
            Storyboard currentScript = null;
            // The branch storyboards of the latest SelectDialog or FlagIf; the OK and NG prefixes
            // write into them.
            Storyboard okScr = null;
            Storyboard ngScr = null;
            string flagName = "";
            string flagValue = "";
            // The file is closed when the loop ends, or when a line throws.
            using (sr)
            while (!sr.EndOfStream)
            {
                string line = sr.ReadLine();
                // Empty lines and lines starting with an apostrophe are comments; they neither add
                // a map row nor close an open script. A line of only spaces is not empty, so it
                // counts as a map row.
                if (line != "" && !line.StartsWith("'"))
                {
                    // Pipe lines are script commands of the form |Name or |Name:args, split at the
                    // first colon. Unlike # and : lines they are not cut at a space, so message
                    // text can contain spaces.
                    if (line[0] == '|') //スクリプト行であるの処理
                    {
                        if (currentScript != null)
                        {

                            string commandName = line.Substring(1);
                            string args = "";
                            if (line.Contains(':'))
                            {
                                commandName = line.Substring(1, line.IndexOf(':') - 1);
                                args = line.Substring(line.IndexOf(':') + 1);
                            }
                            Storyboard sc = currentScript;
                            // An OK or NG prefix sends the command into the matching branch of the
                            // latest SelectDialog or FlagIf, so |OKMessage:Yes lands in the OK
                            // branch. Without such a branch a warning is logged and the command
                            // goes into the current script instead.
                            if (commandName.StartsWith("OK"))
                            {
                                commandName = commandName.Substring(2);
                                if (okScr == null)
                                {
                                    writeErr("選択コマンドが無いので接頭語OKは無効です : " + commandName, false);
                                }
                                else
                                {
                                    sc = okScr;
                                }

                            }
                            if (commandName.StartsWith("NG"))
                            {
                                commandName = commandName.Substring(2);
                                if (ngScr == null)
                                {
                                    writeErr("選択コマンドが無いので接頭語NGは無効です : " + commandName, false);
                                }
                                else
                                {
                                    sc = ngScr;
                                }
                            }

                            // Command names not matched below are ignored without a warning.
                            switch (commandName)
                            {
                                case "Message":
                                    // A backslash followed by n in the file text becomes a line
                                    // break.
                                    sc.Add(new MessageStoryBoard( args.Replace("\\n","\n")));
                                    break;
                                case "SelectDialog":
                                    // Args are the first field, the result flag name, and at least
                                    // one candidate. For example, Go?,answer,Yes,No offers Yes and
                                    // No, and when the dialog ends it stores its Result under
                                    // answer in the data set. Later OK and NG lines fill sbOK and
                                    // sbNG.
                                    string[] array = args.Split(',');
                                    if (array.Length > 2)
                                    {
                                        List<string> candidates = new List<string>();
                                        for (int i = 2; i < array.Length; i++)
                                        {
                                            candidates.Add(array[i]);
                                        }
                                        Storyboard sbOK = new Storyboard();
                                        Storyboard sbNG = new Storyboard();
                                        SelectStoryBoard sb = new SelectStoryBoard(array[0], 400, 150, 230, 140, sbOK, sbNG, candidates.ToArray());
                                        sb.Temp = array[1];
                                        sb.OnStoryEnded += (IStoryboard b) =>
                                          StageManager.CurrentDataSet.Set
                                          (((SelectStoryBoard)b).Temp, ((SelectStoryBoard)b).Result);
                                        sc.Add(sb);
                                        okScr = sbOK;
                                        ngScr = sbNG;
                                    }
                                    else
                                    {
                                        writeErr("SelectDialogの引数が足りません");
                                    }
                                    break;
                                case "FlagIf":

                                    // FlagIf:name runs the OK branch when the flag is above 0 and
                                    // the NG branch otherwise. A leading ! swaps which storyboard
                                    // the OK and NG prefixes fill, so OK lines then run when the
                                    // flag is 0 or below.
                                    bool reverse = false;
                                    Storyboard okStg = new Storyboard();
                                    Storyboard ngStg = new Storyboard();
                                    string param = args;
                                    if (param.StartsWith("!"))
                                    {
                                        reverse = true;
                                        param = param.Substring(1);
                                    }
                                    // The flag is read when the storyboard runs, not while the
                                    // file loads.
                                    sc.Add(new ExecuteStoryBoard<string>((s) =>
                                    {
                                        if (StageManager.CurrentDataSet.GetInt(s)>0)
                                        {
                                            okStg.Run(); 
                                        }
                                        else
                                        {
                                            ngStg.Run();
                                        }
                                    }
                                        , param));
                                    
                                    if (reverse)
                                    {
                                        okScr = ngStg;
                                        ngScr = okStg;

                                    }
                                    else
                                    {
                                        okScr = okStg;
                                        ngScr = ngStg;
                                    }
                                    break;

                                case "CharacterMessage":
                                    if (args.Contains(','))
                                    {
                                        // The args split at the first comma into image name and
                                        // message. The image is looked up now, so a missing one
                                        // throws during loading.
                                        string pict = args.Remove(args.IndexOf(','));
                                        string message = args.Substring(args.IndexOf(',') + 1);
                                        sc.Add(new CharacterMessageStoryBoard( message.Replace("\\n","\n"), ImageManager.Search(pict)));
                                    }
                                    else
                                    {
                                        writeErr("CharacterMessageの引数が間違っています");
                                    }
                                    break;
                                case "Flag":
                                    if (args.Contains(','))
                                    {
                                        string flag = args.Remove(args.IndexOf(','));
                                        string value = args.Substring(args.IndexOf(',') + 1);
                                        int val = 0;
                                        // The value is only checked here; the stored delegate
                                        // parses args again when it runs. For example, key,1 sets
                                        // key to 1.
                                        if (int.TryParse(value, out val))
                                        {
                                            ExecuteStoryBoard<string> es
                                                = new ExecuteStoryBoard<string>(s=>
                                                
                                                StageManager.CurrentDataSet.Set(s.Remove(s.IndexOf(',')), int.Parse(s.Substring(s.IndexOf(',') + 1)))
                                                , args
                                          
                                                );

                                            sc.Add(es);
                                        }
                                        else
                                        {
                                            writeErr("Flagの値を数値に変換できません");
                                        }
                                    }
                                    else
                                    {
                                        writeErr("Flagの引数が間違っています");
                                    }
                                    break;
                                case "Stage":
                                    // Stage:name or Stage:name,x,y. With fewer than three fields
                                    // the target point stays -1, and non-numeric coordinates make
                                    // int.Parse throw during loading.
                                    int x = -1, y = -1;
                                    string[] parameters = args.Split(',');
                                    if (!(parameters.Length < 3))
                                    {
                                        x = int.Parse(parameters[1]);
                                        y = int.Parse(parameters[2]);
                                    }
                                    sc.Add(new ExecuteStoryBoard<string>((s) => StageManager.RunStage(s, x, y, null),parameters[0]));
                                    break;
                            }
                        }
                        else
                        {
                            writeErr("ここに'|'を使用することはできません。行:" + line);
                        }
                    }
                    else
                    {

                        //スクリプトの終了
                        if (currentScript != null)
                        {
                            // Closing a script registers the symbol with ID 999 and stores the
                            // flag value as its parameter. Add throws if the same symbol
                            // character is defined twice.
                            chars.Add(scriptName, 999);
                            symbolParams.Add(scriptName, flagValue);
                            if (flagName != "")
                                flags.Add(scriptName, flagName);
                            // Only a later non-comment, non-pipe line reaches this block, so a
                            // script still open at the end of the file is never registered with
                            // its symbol.
                            script.Add(scriptName, currentScript);
                            currentScript = null;
                        }
                        
                        //属性値or記号行かの判別
                        if (line[0] == '#') //<=属性値の行である時
                        {
                            // Text from the first space on is dropped, so attribute values cannot
                            // contain spaces; #Width=1280 wide becomes #Width=1280.
                            if (line.Contains(' ')) line = line.Remove(line.IndexOf(' ')); //空白以降はコメントなので無視
                            if (line.Contains('='))
                            {
                                string attrName = line.Substring(1, line.IndexOf('=') - 1);
                                string val = line.Substring(line.IndexOf('=') + 1);
                                switch (attrName)
                                {
                                    case "EnableMainCharacter":
                                        // Only the exact text true enables it; any other value
                                        // disables the main character.
                                        prop.EnableMainCharacter = val == "true";
                                        break;
                                    case "MainCharacterLocationX":
                                        // int.TryParse writes 0 into the field when it fails, so a
                                        // bad value replaces the default with 0 as well as logging
                                        // a warning. The same holds for every integer attribute
                                        // below.
                                        if (!int.TryParse(val, out prop.MainCharacterLocationX))
                                        {
                                            writeErr("MainCharacterLocationXの値を整数として認識できません 値:" + val);
                                        }
                                        break;
                                    case "MainCharacterLocationY":
                                        if (!int.TryParse(val, out prop.MainCharacterLocationY))
                                        {
                                            writeErr("MainCharacterLocationYの値を整数として認識できません 値:" + val);
                                        }
                                        break;
                                    case "Background":
                                        prop.Background = val;
                                        break;
                                    case "BackgroundMusic":
                                        prop.BackgroundMusic = val;
                                        break;
                                    case "LeftStage":
                                        // LeftStage=name or name,x,y. The coordinates are used
                                        // only when there are exactly three fields; otherwise the
                                        // jump point stays -1.
                                        string[] array1 = val.Split(',');
                                        prop.LeftStg = array1[0];
                                        if (array1.Length == 3)
                                        {
                                            int tmpint1, tmpint2;
                                            if (int.TryParse(array1[1], out tmpint1) && int.TryParse(array1[2], out tmpint2))
                                            {
                                                prop.LeftStagePointX = tmpint1;
                                                prop.LeftStagePointY = tmpint2;
                                            }
                                            else
                                                writeErr("LeftStageの座標を数値に変換できませんでした");
                                        }
                                        break;
                                    case "RightStage":
                                        string[] array2 = val.Split(',');
                                        prop.RightStg = array2[0];
                                        if (array2.Length == 3)
                                        {
                                            int tmpint1, tmpint2;
                                            if (int.TryParse(array2[1], out tmpint1) && int.TryParse(array2[2], out tmpint2))
                                            {
                                                prop.RightStagePointX = tmpint1;
                                                prop.RightStagePointY = tmpint2;
                                            }
                                            else
                                                writeErr("RightStageの座標を数値に変換できませんでした");
                                        }
                                        break;
                                    // CurrentX and CurrentY move the placement origin for the map
                                    // rows that follow, so a block of rows can start anywhere on
                                    // the grid.
                                    case "CurrentX":
                                        if (!int.TryParse(val, out currentX))
                                        {
                                            writeErr("CurrentXの値を整数として認識できません 値:" + val);
                                        }
                                        break;
                                    case "CurrentY":
                                        if (!int.TryParse(val, out currentY))
                                        {
                                            writeErr("CurrentYの値を整数として認識できません 値:" + val);
                                        }
                                        break;
                                    case "Width":
                                        if(!int.TryParse(val, out prop.Width))
                                        {
                                            writeErr("Widthの値を整数として認識できません 値:" + val);
                                        }
                                        break;
                                    case "Height":
                                        if (!int.TryParse(val, out prop.Height))
                                        {
                                            writeErr("Heightの値を整数として認識できません 値:" + val);
                                        }
                                        break;
                                    case "NoWidghet":
                                        // Any non-empty value, whatever its text, hides the HP
                                        // widget.
                                        prop.NoWidghet = val != "";
                                        break;
                                    default:
                                        writeErr("認識できない属性名 :" + attrName);
                                        break;
                                }
                            }
                            else
                            {
                                writeErr("属性値の設定には'='を用います。ライン: " + line);
                            }
                        }
                        else if (line[0]==':') // <=シンボル行である時
                        {
                            // Symbol lines have the form :c=id, :c=id:param or :c=id:param:flags,
                            // cut at the first space. Only the first character of the name is
                            // used, so :ab=3 defines a. For example, :k=12:p:key&!door gives k ID
                            // 12, parameter p and flag condition key&!door.
                            if (line.Contains(' ')) line = line.Remove(line.IndexOf(' ')); //空白以降はコメントなので無視
                            if (line.Contains('='))
                            {
                                string name = line.Substring(1, line.IndexOf('=') - 1);
                                if (name.Length > 0)
                                {
                                    string val = line.Substring(line.IndexOf('=') + 1);
                                    string arg = "";
                                    string arg2 = "";
                                    if (val.Contains(':'))
                                    {
                                        arg = val.Substring(val.IndexOf(':') + 1);
                                        val = val.Remove(val.IndexOf(':'));
                                        if (arg.Contains(':'))
                                        {
                                            arg2 = arg.Substring(arg.IndexOf(':') + 1);
                                            arg = arg.Remove(arg.IndexOf(':'));
                                        }
                                    }
                                    int value;
                                    if (int.TryParse(val, out value))
                                    {

                                        // ID 999 opens a script instead of defining an object. The
                                        // parameter is held until the script closes, while the
                                        // flag condition is stored at once.
                                        if (value == 999)
                                        {
                                            scriptName = name[0];
                                            currentScript = new Storyboard();
                                            flagValue = arg;
                                            if (arg2 != "")
                                                flags.Add(name[0], arg2);
                                        }
                                        else
                                        {
                                            // Add throws when a character is defined twice, and
                                            // that exception ends the load.
                                            chars.Add(name[0], value);
                                            symbolParams.Add(name[0], arg);
                                            if (arg2 != "")
                                                flags.Add(name[0], arg2);
                                        }
                                    }
                                    else
                                    {
                                        writeErr("シンボルの値を整数値に変換できません。名前:" + name);
                                    }
                                }
                                else
                                {
                                    writeErr("シンボルの名前が空文字であり無効です。行:" + line);
                                }
                            }
                            else
                            {
                                writeErr("シンボルの設定には'='を用います。行:" + line);
                            }
                        }
                        else //ステージ構造の行である時
                        {
                            // Each character is one 32-pixel cell starting at currentX, and a
                            // space or full-width space leaves a cell empty. With CurrentX=2 on
                            // row 3, a symbol at index 2 is placed at pixel (128, 96).
                            int x = currentX;

                            for (int i = 0; i < line.Length; i++, x++)
                            {
                                char c = line[i];
                                if (c != ' ' && c != '　') //81 40
                                {
                                    if (chars.ContainsKey(c))
                                    {
                                        int value = chars[c];
                                        IStageObject stgobj = null;
                                        try
                                        {
                                            // If object creation throws, the cell is skipped with
                                            // a warning, and x still advances through the loop
                                            // increment.
                                            stgobj = ReadStgFile.GetStageObjectFromID(value, x * 32, currentY * 32,
                                                 this,
                                                 symbolParams.ContainsKey(c) ? symbolParams[c] : ""
                                                );
                                        }
                                        catch (Exception)
                                        {
                                            writeErr("アイテム" + c + "中でエラーが発生しました");
                                            continue;
                                        }
                                        if (stgobj is CommandableItemStageObject)
                                        {

                                            // The parameter must be "timing,arg,x". An unknown
                                            // timing name falls back to Now. script[c] is only
                                            // present for symbols with ID 999.
                                            string[] array = symbolParams[c].Split(',');

                                            // Only the first two fields are used here: the timing
                                            // name and the argument passed to AddCommand together
                                            // with the symbol's script.
                                            if (array.Length == 3)
                                            {
                                                CommandableItemStageObject.CommandTiming timing = CommandableItemStageObject.CommandTiming.Now;
                                                switch (array[0])
                                                {
                                                    case "Touch":
                                                        timing = CommandableItemStageObject.CommandTiming.Touch;
                                                        break;
                                                    case "Flag":
                                                        timing = CommandableItemStageObject.CommandTiming.Flag;
                                                        break;
                                                    case "DownKey":
                                                        timing = CommandableItemStageObject.CommandTiming.DownKey;
                                                        break;
                                                    case "Time":
                                                        timing = CommandableItemStageObject.CommandTiming.Time;
                                                        break;
                                                    case "Now":
                                                        timing = CommandableItemStageObject.CommandTiming.Now;
                                                        break;
                                                }
                                                ((CommandableItemStageObject)stgobj).AddCommand(timing, script[c], array[1]);
                                            }
                                        }
                                        // Flagged objects are held back from the stage; Update
                                        // adds them once their condition holds.
                                        if (flags.ContainsKey(c))
                                        {
                                            flaggedStageObjects.Add(stgobj, flags[c]);
                                        }
                                        else
                                        {
                                            Add(stgobj);
                                        }
                                    }
                                    else
                                    {
                                        writeErr("定義されていないシンボル: " + c);
                                    }
                                }
                            }
                            // currentY advances once per map row, including rows that hold only
                            // spaces.
                            currentY++;
                        }
                    }
                }
            }
            return prop;

        }

        /// <summary>
        /// stop changes only the message prefix; loading continues in either case.
        /// </summary>
        void writeErr(string error, bool stop = false)
        {
            if (stop)
            {
                Debug.WriteLine("STGAI Error : " + error);
            }
            else
            {
                Debug.WriteLine("STGAI Warning : " + error);
            }
        }

        public override void Draw(Graphics g, int width, int height)
        {
            // The background moves at half the scroll speed, and the remainder keeps the offset
            // within one view size. ScrollX 300 with width 640 gives -150.
            Point p = new Point(-(ScrollX / 2) % width, -(ScrollY / 2) % height);
            string pict = backPict;
            string specialeffect = "";
            // rain:name draws name as the background, then overlays an animated rain-boss-1 or
            // rain-boss-2 image on top.
            if (pict.StartsWith("rain:")) //rain:backname 構文で背景の上に降らせる粒を指定する
            {
                pict = pict.Substring(5);
                specialeffect = "rain-boss-" + (animcnt > 5 ? 1 : 2);
                if (++animcnt > 10) animcnt = 0;
            }
            if (pict == "black")
            {
                g.FillRectangle(Brushes.Black, 0, 0, width, height);
            }
            else
            {
                // rain-boss draws two back-air-future tiles side by side, then the animated
                // rain-boss-1 or rain-boss-2 image over them.
                if (pict == "rain-boss")
                {
                    pict += "-" + (animcnt > 5 ? 1 : 2);
                    if (++animcnt > 10) animcnt = 0;
                    g.DrawImage(ImageManager.Search("back-air-future"), p.X, p.Y, width, height);
                    g.DrawImage(ImageManager.Search("back-air-future"), p.X + width, p.Y, width, height);

                }
                Bitmap bitmap = ImageManager.Search(pict);
                // The offset is recomputed from the bitmap's own size, so it lies between minus
                // one bitmap and 0. The four copies then reach past one bitmap in each direction
                // and cover the view when the bitmap is at least as large as the view.
                p = new Point(-(ScrollX / 2) % bitmap.Width, -(ScrollY / 2) % bitmap.Height);
                g.DrawImage(bitmap, p.X, p.Y, bitmap.Width, bitmap.Height);
                g.DrawImage(bitmap, p.X + bitmap.Width, p.Y, bitmap.Width, bitmap.Height);
                g.DrawImage(bitmap, p.X, p.Y + bitmap.Height, bitmap.Width, bitmap.Height);
                g.DrawImage(bitmap, p.X + bitmap.Width, p.Y + bitmap.Height, bitmap.Width, bitmap.Height);
            }
            // The overlay reuses p, which holds the bitmap-based offset, except with a black
            // background, where it is still the view-based one.
            if (specialeffect != "")
            {
                g.DrawImage(ImageManager.Search(specialeffect), p.X, p.Y, width, height);
                g.DrawImage(ImageManager.Search(specialeffect), p.X + width, p.Y, width, height);
                g.DrawImage(ImageManager.Search(specialeffect), p.X, p.Y + height, width, height);
                g.DrawImage(ImageManager.Search(specialeffect), p.X + width, p.Y + height, width, height);
            }

            // base.Draw runs last so its drawing lands over the background.
            base.Draw(g, width, height);
        }

        public override void Update(int keyStatus)
        {
            base.Update(keyStatus);

            // Every update checks each flagged object. Its condition is a list of flag names
            // joined by &, each optionally prefixed with !, and all terms must hold. A plain name
            // needs a value above 0 and a negated name needs 0 or below, so key&!door shows the
            // object while key is 1 and door is 0.
            for (int i = 0; i < flaggedStageObjects.Count; i++)
            {
                IStageObject obj = flaggedStageObjects.Keys.ToList()[i];
                string val = flaggedStageObjects[obj];
                bool conditionsMet = true;

                foreach (string str in val.Split('&'))
                {
                    string flagname = str;
                    bool invert = flagname.StartsWith("!");
                    if (invert)
                        flagname = flagname.Substring(1);

                    // A term fails when its positive test equals invert, which covers both plain
                    // and negated terms in one comparison.
                    if ((StageManager.CurrentDataSet.GetInt(flagname) > 0) == invert)
                    {
                        conditionsMet = false;
                    }
                }

                // Objects stay in the dictionary, so an object removed here returns once its
                // condition holds again.
                if (conditionsMet)
                {
                    if (!Contains(obj))
                        Add(obj);
                }
                else
                {
                    if (Contains(obj))
                        Remove(obj);
                }
            }
        }

    }
}
