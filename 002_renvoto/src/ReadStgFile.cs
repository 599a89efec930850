/*
 * Reads a stage text file into stage objects and maps numeric chip ids to new object instances.
 * ReadStageFile walks the file in four sections separated by blank lines: a pixel-size header,
 * character-to-id definitions, a tile grid, and a list of freely placed sprites with optional
 * parameters. Each tile and sprite becomes an object through GetStageObjectFromID, given its pixel
 * position and the stage. The size comes back through width and height, in 32-pixel tiles. The
 * objects are returned as an array, or null when the file is missing or a read runs past the end
 * of an array.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Linq;

namespace renvoto
{
    static class ReadStgFile
    {
        /// <summary>
        ///  Stageファイルを読み込んで、配列で返す
        /// </summary>
        /// <param name="fname">ファイル名</param>
        /// <param name="width">横の数</param>
        /// <param name="height">縦の数</param>
        /// <returns></returns>
        public static IEnumerable<IStageObject> ReadStageFile(string fname, out int width, out int height, Stage stg)
        {
            string line = "";
            string[] splStr;
            List<IStageObject> list = new List<IStageObject>();

            // Both are set first because out parameters must be assigned on every path, including
            // the early null returns.
            width = 0;
            height = 0;
            
            try
            {
                using (StreamReader sr = new StreamReader(fname))
                {
                    // The header is 'width,height' in pixels, and only the first two fields are
                    // used. A header without a comma fails on splStr[1] with
                    // IndexOutOfRangeException and is reported below as a format error.
                    line = sr.ReadLine();

                    splStr = line.Split(',');
                    // The header is in pixels and is rounded up to whole 32-pixel tiles. So 100
                    // pixels gives 4 columns.
                    width = (int)Math.Ceiling(int.Parse(splStr[0]) / 32m); //横の総数
                    height = (int)Math.Ceiling(int.Parse(splStr[1]) / 32m); //縦の総数

                    //単語定義を行う
                    do
                    {
                        // Skips blank lines, so any number of them may sit between the header and
                        // the first definition.
                        line = sr.ReadLine();
                    } while (line == "");

                    Dictionary<char, int> wordDefinition = new Dictionary<char, int>();
                    do
                    {
                        // Each definition has the form 'c=id'; for example, '#=130' maps '#' to
                        // chip 130. A line without '=' has no splStr[1] and ends in the
                        // IndexOutOfRangeException handler.
                        splStr = line.Split('=');

                        //文字定義の左辺は必ず１文字である
                        if (splStr[0].Length != 1)
                            throw new ApplicationException("Warning: 文字定義の左辺'" + splStr[0] + "'は一文字である必要があります");

                        //空白があったら消す
                        if (splStr[1].Contains(' '))
                            splStr[1] = splStr[1].Remove(splStr[1].IndexOf(' '));
                        
                        // Text after the first space was cut off above, so '#=130 wall' keeps only
                        // 130. A non-number makes int.Parse throw FormatException, and a repeated
                        // character makes Add throw ArgumentException. Neither is caught in this
                        // method.
                        wordDefinition.Add(splStr[0][0], int.Parse(splStr[1]));

                        // The definition block ends at the first blank line or at the end of the
                        // file.
                        line = sr.ReadLine();
                    } while (line != null && line != "");

                    //次の空行を取る
                    do
                    {
                        // line now holds the first grid row.
                        line = sr.ReadLine();
                    } while (line == "");

                    //ブロック設置を行う
                    for (int y = 0; y < height; y++)
                    {
                        // Exactly height rows are read. A row past the end of the file is null and
                        // places nothing, and a short or blank row leaves the rest of that row
                        // empty.
                        if (line != null)
                        {
                            for (int x = 0; x < line.Length; x++)
                            {
                                //1行に書かれているブロック配列の文字を解釈する
                                char c = line[x];
                                int chipNum = -1;
                                
                                //読み取った文字とブロック番号の対応を取る
                                if (x >= width)
                                    break;
                                // Columns at or beyond width are ignored and a space leaves the
                                // cell empty. Any other character must have been defined;
                                // otherwise an ApplicationException is thrown, which is not caught
                                // here.
                                if (c == ' ')
                                {
                                    continue;
                                }
                                else if (wordDefinition.ContainsKey(c))
                                {
                                    // The tile is placed at x * 32, y * 32, so column 3 of row 2
                                    // lands at (96, 64).
                                    chipNum = wordDefinition[c];
                                }
                                else
                                {
                                    throw new ApplicationException("Warning: 定義されていない文字'" + c + "'");
                                }

                                //ブロックを配置
                                list.Add(GetStageObjectFromID(chipNum, x * 32, y * 32, stg));
                            }
                        }
                        // After the last row, this reads the line just past the grid.
                        line = sr.ReadLine();
                    }

                    //次の空行を取る
                    do
                    {
                        // The first read here replaces the line read after the last row without
                        // examining it. So exactly one line after the grid is always consumed
                        // unseen, and the sprite list has to follow a separator line.
                        line = sr.ReadLine();
                    } while (line == "");


                    //リソース設置を行う
                    if (line != null)
                    {
                        do
                        {
                            // Each sprite line has the form 'id:f,col,row[,dx,dy[,param...]]'.
                            // Lines without ':' are skipped, and the first field after ':' is
                            // never read.
                            splStr = line.Split(':');

                            //1行に書かれているスプライト文字列を解釈する
                            if (splStr.Length > 1)
                            {
                                int chipNum = int.Parse(splStr[0]);
                                string[] sprite = splStr[1].Split(',');
                                // col and row are given in tiles and are converted to pixels here.
                                int sprX = int.Parse(sprite[1]) * 32;
                                int sprY = int.Parse(sprite[2]) * 32;
                                string param = "";
                                // Adjustment needs at least five fields; with exactly four, the
                                // fourth is ignored. For example, '923:0,3,5,0,-8,a,1,2' gives
                                // sprX = 96, sprY = 160 - 8 = 152 and param = 'a,1,2'.
                                if (sprite.Length > 4)
                                {
                                    //位置調整パラメータの読み取り
                                    sprX += int.Parse(sprite[3]);
                                    sprY += int.Parse(sprite[4]);
                                }
                                if (sprite.Length > 5)
                                {
                                    //追加パラメータの読み取り (the rest of the line, commas and all)
                                    param = string.Join(",", sprite, 5, sprite.Length - 5);
                                }

                                list.Add(GetStageObjectFromID(chipNum, sprX, sprY, stg, param));
                            }
                            // The sprite list also ends at the first blank line or at the end of
                            // the file; anything after that is not read.
                            line = sr.ReadLine();
                        } while (line != null && line != "");
                    }
                }

            }
            catch (FileNotFoundException e)
            {
                // Only these three exception types produce null. FormatException,
                // ApplicationException, ArgumentException and any others propagate to the caller.
                Debug.WriteLine(string.Format("Stageファイルが見つかりません!!\nファイル: {0}", e.FileName));
                return null;
            }
            catch (IndexOutOfRangeException)
            {
                Debug.WriteLine("Format error.");
                return null;
            }
            catch (InvalidCastException)
            {
                Debug.WriteLine("Format error.");
                return null;
            }

            // Grid tiles come first, in row order, followed by the sprites in file order.
            return list.ToArray();
        }

        /// <summary>
        /// Maps a chip id to a new object at pixel (x, y); several ids can share one class. The
        /// free block, spike and slope classes also receive id.ToString(). param is read only by
        /// the item cases, and any id not listed falls to the default case.
        /// </summary>
        public static IStageObject GetStageObjectFromID(int id, int x, int y, Stage stg, string param = "")
        {
            switch (id)
            {
                case 130:
                case 131:
                case 132:
                case 133:
                case 134:
                case 135:
                case 136:
                case 137:
                case 138:
                case 140:
                case 150:
                case 158:
                case 160:
                case 168:
                case 170:
                case 178:
                case 190:
                case 198:
                case 214:
                case 216:
                case 222:
                case 232:
                case 233:
                    return new FreeBlockStageObject(x, y, id.ToString());
                case 243:
                case 245:
                    return new KaminariBlockStageObject(x, y, stg);
                case 410:
                case 411:
                    // The last argument is a separate number from the id; both 410 and 411 pass
                    // 41.
                    return new AkudamaCharacterStageObject(x, y, stg, 41);
                case 420:
                case 421:
                    return new AkudamaCharacterStageObject(x, y, stg, 42);
                case 430:
                case 431:
                    return new AkudamaCharacterStageObject(x, y, stg, 43);
                case 440:
                case 441:
                    return new AkudamaCharacterStageObject(x, y, stg, 44);
                case 450:
                case 451:
                    return new AkudamaRedCharacterStageObject(x, y, stg, 45);
                case 460:
                case 461:
                    return new AkudamaRedCharacterStageObject(x, y, stg, 46);
                case 470:
                case 471:
                    return new AkudamaRedCharacterStageObject(x, y, stg, 47);
                case 480:
                case 481:
                    return new AkudamaRedCharacterStageObject(x, y, stg, 48);
                case 960:
                case 961:
                    return new BanakeCharacterStageObject(x, y, stg);
                case 865:
                case 866:
                case 867:
                case 868:
                    // Same class as ids 931 to 933 below, but with -1 as the last argument instead
                    // of 10.
                    return new TogeBlockStageObject(x, y, id.ToString(), -1);
                case 153:  //三角形
                    // Of the slope classes, C, D and E take a bool that differs between paired
                    // ids, such as 151 true and 152 false; B takes no bool.
                    return new SlopeTypeBBlockStageObject(x, y, id.ToString());
                case 151:  //三角形
                    return new SlopeTypeCBlockStageObject(x, y, id.ToString(), true);
                case 152:   //三角形
                    return new SlopeTypeCBlockStageObject(x, y, id.ToString(), false);
                case 154:
                    return new SlopeTypeDBlockStageObject(x, y, id.ToString(), true);
                case 155:
                    return new SlopeTypeDBlockStageObject(x, y, id.ToString(), false);
                case 156:
                    return new SlopeTypeEBlockStageObject(x, y, id.ToString(), true);
                case 157:
                    return new SlopeTypeEBlockStageObject(x, y, id.ToString(), false);

                case 161:  //三角形
                    return new SlopeTypeCBlockStageObject(x, y, id.ToString(), true);
                case 162:   //三角形
                    return new SlopeTypeCBlockStageObject(x, y, id.ToString(), false);
                case 163:  //三角形
                    return new SlopeTypeBBlockStageObject(x, y, id.ToString());
                case 164:
                    return new SlopeTypeDBlockStageObject(x, y, id.ToString(), true);
                case 165:
                    return new SlopeTypeDBlockStageObject(x, y, id.ToString(), false);
                case 166:
                    return new SlopeTypeEBlockStageObject(x, y, id.ToString(), true);
                case 167:
                    return new SlopeTypeEBlockStageObject(x, y, id.ToString(), false);

                case 171:  //三角形
                    return new SlopeTypeCBlockStageObject(x, y, id.ToString(), true);
                case 172:   //三角形
                    return new SlopeTypeCBlockStageObject(x, y, id.ToString(), false);
                case 173:  //三角形
                    return new SlopeTypeBBlockStageObject(x, y, id.ToString());
                case 174:
                    return new SlopeTypeDBlockStageObject(x, y, id.ToString(), true);
                case 175:
                    return new SlopeTypeDBlockStageObject(x, y, id.ToString(), false);
                case 176:
                    return new SlopeTypeEBlockStageObject(x, y, id.ToString(), true);
                case 177:
                    return new SlopeTypeEBlockStageObject(x, y, id.ToString(), false);

                case 183:  //三角形
                    return new SlopeTypeBBlockStageObject(x, y, id.ToString());

                case 191:  //三角形
                    return new SlopeTypeCBlockStageObject(x, y, id.ToString(), true);
                case 192:   //三角形
                    return new SlopeTypeCBlockStageObject(x, y, id.ToString(), false);
                case 193:  //三角形
                    return new SlopeTypeBBlockStageObject(x, y, id.ToString());
                case 194:
                    return new SlopeTypeDBlockStageObject(x, y, id.ToString(), true);
                case 195:
                    return new SlopeTypeDBlockStageObject(x, y, id.ToString(), false);
                case 196:
                    return new SlopeTypeEBlockStageObject(x, y, id.ToString(), true);
                case 197:
                    return new SlopeTypeEBlockStageObject(x, y, id.ToString(), false);

                case 212:
                case 213:
                case 215:
                    return new SlopeTypeBBlockStageObject(x, y, id.ToString());

                case 821:
                case 822:
                    // Both ids pass the name "821", not their own id.
                    return new JumpBlockStageObject(x, y, "821", 10, 3, 3, 26, 26);
                case 861:
                    return new RakusekiBlockStageObject(x, y, stg);
                case 931:
                case 932:
                case 933:
                    return new TogeBlockStageObject(x, y, id.ToString(), 10);
                case 242:
                    return new CloudBlockStageObject(x, y);
                case 935:
                    return new BananaBlockStageObject(x, y, stg);
                case 950:
                    return new HedoronCharacterStageObject(x, y, stg);
                case 520:
                case 521:
                    return new BadBearCharacterStageObject(x, y, stg);
                case 530:
                    return new KaityouCharacterStageObject(x, y, stg);
                case 540:
                    return new TaisanbokunoSeiCharacterStageObject(x, y, stg);
                case 940:
                case 944:
                case 947:
                    return new DorotumuriCharacterStageObject(x, y, stg, 3, 0);
                case 941:
                case 945:
                case 946:
                    return new DorotumuriCharacterStageObject(x, y, stg, 0, 3);

                //以下アイテムブロック:Stage移動
                case 923:
                    if (param != "")
                    {
                        string[] pp = param.Split(',');
                        
                        if(pp.Length == 3)
                        {
                            // A param such as 'a,1,2' has three parts, so pp[0] is passed as text
                            // and 1 and 2 as numbers; a non-number in either of those throws
                            // FormatException. Any other part count passes the whole param along
                            // with -1, -1.
                            return new DoorItemStageObject(x, y, stg, pp[0], int.Parse(pp[1]), int.Parse(pp[2]));
                        }
                        else
                        {
                            return new DoorItemStageObject(x, y, stg, param, -1, -1);
                        }
                    }
                    else
                    {
                        // With no param, the door receives typeof(startMenuStage) instead of a
                        // name.
                        return new DoorItemStageObject(x, y, stg, typeof(startMenuStage), -1, -1);
                    }
                case 924:
                    if (param != "")
                    {
                        if (param.Contains(','))
                        {
                            // Splits at the first comma, so '128,256' warps to (128, 256). A third
                            // field stays inside val2 and makes TryParse fail.
                            string val1 = param.Substring(0, param.IndexOf(','));
                            string val2 = param.Substring(param.IndexOf(',') + 1);

                            int wx, wy;
                            if(int.TryParse(val1, out wx) && int.TryParse(val2, out wy))
                            {
                                return new WarpItemStageObject(x, y, stg, wx, wy);
                            }
                        }
                        Debug.WriteLine("ワープ: パラメータが不正確です。param:" + param);
                    }
                    // Every failure, as well as an empty param, falls back to (64, 64); only a
                    // non-empty param that fails is logged.
                    return new WarpItemStageObject(x, y, stg, 64, 64);

                //以下アイテムブロック:Question
                case 999:
                    if (param != "")
                    {
                        if (param.Contains(','))
                        {
                            // Only the text after the last comma is kept, so 'x,y,cmd' gives
                            // 'cmd'. Without a comma the command is empty.
                            return new CommandableItemStageObject(x, y, stg, param.Substring(param.LastIndexOf(',')+1));
                        }
                    }
                    return new CommandableItemStageObject(x, y, stg, "");

                case 925:
                    // Only the exact text 'true' sets the flag; 'True' or any other text leaves it
                    // false.
                    return new SaveItemStageObject(x, y, stg, param=="true");

                case 926:
                    if (param != "")
                    {
                        if (param.Contains(','))
                        {
                            string collectionName = param.Substring(0, param.IndexOf(','));
                            int index;
                            // Needs a non-empty name before the first comma and an integer after
                            // it. Anything else is logged and falls back to name '' and index 0.
                            if (collectionName != "" && int.TryParse(param.Substring(param.IndexOf(',') + 1), out index))
                            {
                                return new SwitchItemStageObject(x, y, stg, collectionName, index);
                            }
                        }
                        Debug.WriteLine("スイッチ: パラメータが不正確です。param:" + param);
                    }
                    return new SwitchItemStageObject(x, y, stg, "", 0);

                case 702:
                    if (param != "")
                    {
                        int hp;
                        // A bare integer sets the amount; otherwise the default of 10 is used.
                        if (int.TryParse(param, out hp))
                        {
                            return new HealItemStageObject(x, y, stg, hp);
                        }
                        Debug.WriteLine("ハート: パラメータが不正確です。param:" + param);
                    }
                    return new HealItemStageObject(x, y, stg, 10);

                case 661:
                case 662:
                case 671:
                case 672:
                case 681:
                case 682:
                case 691:
                case 692:
                case 912:
                case 913:
                case 915:
                case 934:
                    // Each of these ids looks up its own picture using the id as text.
                    return new FreePictureItemStageObject(x, y, stg, ImageManager.Search(id.ToString()));

                case 911:
                    // A literal backslash-n pair in the file becomes a real line break; an empty
                    // param gives the placeholder text.
                    return new BulletinBoardItemObject(x, y, stg, param=="" ? "この先工事中.. (このメッセージを編集してください)": param.Replace("\\n", "\n"));
                case 701:
                    return new SkillItemStageObject(x, y, stg);

                case 970:
                case 971:
                    return new ZoukinCharacterStageObject(x, y, stg);
                //以下、解析不能な定義
                default:
                    // An unknown id becomes a normal block showing the id number, drawn in black
                    // at the corner of a copy of the undefined resource image. The font and
                    // Graphics are disposed here, and the bitmap is handed to the block.
                    Bitmap com = new Bitmap(renvoto.Properties.Resources.undefined);
                    Graphics g = Graphics.FromImage(com);
                    Font font = new Font("MS Gothic", 12);
                    g.DrawString(id.ToString(), font, Brushes.Black, new PointF(0, 0));
                    font.Dispose();
                    g.Dispose();
                    return new NormalBlockStageObject(x, y, com);
                
            }
        }
    }
}
