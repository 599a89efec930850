/*
 * Loads every file in the imgs folder beside the executable into a Bitmap cache keyed by file
 * name. Search then looks images up by name, with or without a .gif or .bmp extension. Init must
 * run before Search, since the cache is only created there.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace renvoto
{
    /// <summary>
    /// ビットマップデータをファイル名からロードできるようにする
    /// </summary>
    static class ImageManager
    {
       private static Dictionary<string, Bitmap> buf; /*<バッファ*/
       private static string IMG_DIR;      /*画像の格納されているディレクトリのパス*/

        /// <summary>
        /// ImageManagerを初期化します。
        /// </summary>
        public static void Init()
        {
            IMG_DIR = System.IO.Path.Combine(Application.StartupPath, "imgs");
            buf = new Dictionary<string, Bitmap>();
            // A missing folder leaves the cache empty, so every later Search throws. Files that
            // fail to load as bitmaps are logged and skipped.
            if(System.IO.Directory.Exists(IMG_DIR))
            {
                string[] files = System.IO.Directory.GetFiles(IMG_DIR);
                foreach(string fn in files)
                {
                    try
                    {
                        buf.Add(System.IO.Path.GetFileName(fn), new Bitmap(fn));
                    }catch(Exception)
                    {
                        Debug.WriteLine("画像ファイル読み込みエラー:" + fn);
                    }
                }
            }
        }

        /// <summary>
        /// 指定した名前に対応するファイルを探します
        /// </summary>
        /// <param name="name">ファイル名</param>
       public static Bitmap Search(string name)
        {   
            string foundname;
            // Keys are compared case-sensitively. The exact name wins, so 45 finds 45 before
            // 45.gif, and 45.gif before 45.bmp. The cached Bitmap itself is returned and shared by
            // all callers.
            if(buf.ContainsKey(name))
            {
                foundname = name;
            }
            else if (buf.ContainsKey(name+".gif"))
            {
                foundname = name + ".gif";
            }else if(buf.ContainsKey(name + ".bmp"))
            {
                foundname = name + ".bmp";
            }else
            {
                throw new ApplicationException("データが見つかりません: " + name);
            }
            return buf[foundname];
        }
    }
}
