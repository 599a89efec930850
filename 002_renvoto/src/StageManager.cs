/*
 * Keeps the current stage and play data in static state and switches stages. A stage name is first
 * looked up as a .stgai file under the stgs folder, and otherwise taken as a type name. Both paths
 * clear widgets, apply an optional start position, add a transition effect and then install the
 * stage. Store writes the stage name and main character position to an XML save file in the form
 * that Load reads back and hands to RunStage.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using System.IO;

namespace renvoto
{
	/// <summary>
	/// ステージ周りを司る偉い人
	/// </summary>
	static class StageManager
	{
		private static Stage availableStage = null; /// <summary>現在のステージ</summary>
		public static Stage AvailableStage
		{
			get
			{
				return availableStage;
			}
			private set
			{
				availableStage = value;
			}
		}
		
		private static SaveData currentDataSet;
		/// <summary>
		/// プレイアブルデータ。ステージの変更やゲームオーバー時とかにリセットされる
		/// </summary>
		public static SaveData CurrentDataSet {
			get {
				return currentDataSet;
			}
			private set {
				currentDataSet = value;
			}
		}
		
		static string savefname = "";
		//セーブファイル名
		/// <summary>
		/// セーブファイル名を取得、設定します
		/// </summary>
		public static string SaveFileName
		{
			get
			{
				// The default path under the startup folder is built on first read and kept
				// afterwards.
				if (savefname == "")
				{
					//空文字の場合はデフォルトのファイル名を作る
					savefname = Application.StartupPath + @"\save.dat";
				}
				return savefname;
			}
			set
			{
				savefname = value;
			}
		}

		/// <summary>
		/// 初期化を行います。
		/// </summary>
		public static void Init()
		{
			AvailableStage = null;
			CurrentDataSet = new SaveData();
			
			string[] args = Environment.GetCommandLineArgs();
			
			// No argument opens the start menu, and "class <name>" runs that stage by name. Any
			// other first argument is taken as a free stage file name. The last two cases also set
			// the stage that Continue reruns.
			if (args.Length < 2)
			{
				RunStage(typeof(startMenuStage));
			}
			else
			{
				if(args.Length >= 3 && args[1] == "class")
				{
					continueStg = args[2];
					RunStage(args[2]);
				}
				else
				{
					continueStg = "renvoto.FreeStage";
					//指定文字列のFileNameを含んだイカしたフリーステージ起動
					FreeStage.FileName = args[1];
					RunStage(typeof(FreeStage));
				}
			}
		}
		
		/// <summary>
		/// ゲームデータの初期化。ロードしたりコンティニューしたりして変わった値が前の値に戻される事は無い
		/// </summary>
		public static void Clear()
		{
			CurrentDataSet = new SaveData();
		}
		
		private static void Clean()
{
			CurrentDataSet.Clean();
		}
		
		static string continueStg = "";
		
		/// <summary>
		/// ゲームオーバーになったときのコンティニュー
		/// </summary>
		public static void Continue()
		{
			// With no remembered stage, a saved game is tried first and the fixed stage name is
			// the fallback. Otherwise the play data is reset and the remembered stage is rerun.
			if(continueStg == "")
			{
				if (!Load())
				{
					Clear();
					RunStage("mori-ie1");
				}
			}
			else
			{
				Clear();
				RunStage(continueStg);
			}
		}
		
		private static string aiName = "";
		
		public static void RunStage(string stage, int x = -1, int y = -1, IEffect change = null)
		{
			Clean();
			var fpath = Application.StartupPath + @"\stgs\" + stage + ".stgai";
			if(File.Exists(fpath))
			{
				AvailableStage = null;
				MainForm.form.Widghets.Clear();
				var tmp = new StgAiStage(fpath);
				
				if(tmp.MainCharacter != null)
				{
					// -1 keeps the position the stage itself chose.
					if(x != -1)
						tmp.MainCharacter.X = x;
					if (y != -1)
						tmp.MainCharacter.Y = y;
				}
				
				if (change == null)
					change = new UniversalTransChangingEffect();
				
				
				// The transition effect is added before AvailableStage is set, so it is already in
				// place when the new stage becomes current.
				MainForm.form.Effects.Add(change);
				AvailableStage = tmp;
				// Kept so Store can save a file-based stage under the name it was loaded from
				// rather than its type.
				aiName = stage;
				MainForm.form.ResetKey();
				return;
			}
			
			// Type.GetType needs a namespace-qualified name such as "renvoto.FreeStage".
			RunStage(Type.GetType(stage), x, y, change);
		}
		
		/// <summary>
		/// 次の画面に移し変わります
		/// </summary>
		/// <param name="stage">Type値で指定してください</param>
		/// <param name="x">新ステージの初期XPos</param>
		/// <param name="y">新ステージの初期YPos</param>
		public static void RunStage(Type stage, int x = -1, int y = -1, IEffect change = null)
		{
			Clean();
			AvailableStage = null;
			MainForm.form.Widghets.Clear();
			
			// A name that no type has gives a null stage, which is refused below.
			Stage tmp = stage == null ? null : (Stage) Activator.CreateInstance(stage);
			
			if (tmp == null)
			{
				throw new ApplicationException("不正なステージです");
			}
			
			if(tmp.MainCharacter != null)
			{
				if(x != -1)
					tmp.MainCharacter.X = x;
				if (y != -1)
					tmp.MainCharacter.Y = y;
			}
			
			if (change == null)
				change = new UniversalTransChangingEffect();
			
			MainForm.form.Effects.Add(change);
			AvailableStage = tmp;
			MainForm.form.ResetKey();
		}
		
		/// <summary>
		/// ロード
		/// </summary>
		/// <returns>成功ならTrue、そうでない場合はFalse</returns>
		public static bool Load()
		{
			if (ExistsSaveData)
			{
				try
				{				
					XDocument doc;
					// DTDs are refused and external resources are not resolved while reading the
					// save file. The indentation Store writes is skipped, so only elements are read.
					var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null, IgnoreWhitespace = true };
					using (var reader = XmlReader.Create(SaveFileName, settings))
					{
						doc = XDocument.Load(reader);
					}
					
					// Expects a savedata root with stage, X and Y children, plus a nested savedata
					// element for the data set. A missing element or a bad number throws and is
					// caught below.
					var root = doc.Element("savedata");
					var newDataSet = new SaveData();
					
					string type = root.Element("stage").Value;
					int posX = int.Parse(root.Element("X").Value);
					int posY = int.Parse(root.Element("Y").Value);
					
					newDataSet.Deserialize(root.Element("savedata"));
					newDataSet.Debug(); //デバッグ用
					
					// The data set is replaced only after everything has been parsed, so a parse
					// failure leaves the current data untouched.
					CurrentDataSet = newDataSet;
					
					RunStage(type, posX, posY);
					return true;
				}
				catch
				{
				}
			}
			// Reached when there is no save file, or when reading the file or starting the stage
			// threw.
			return false;
		}
		
		/// <summary>
		/// 保存されたデータがあるかどうか調べる
		/// </summary>
		public static bool ExistsSaveData
		{
			get
			{
				return File.Exists(SaveFileName);
			}
		}
		
		/// <summary>
		/// セーブ
		/// </summary>
		public static void Store()
		{
			string type;
			
			if (AvailableStage is StgAiStage)
			{
				type = aiName;
			}
			else
			{
				// This is a full type name such as renvoto.FreeStage, which RunStage(string)
				// resolves when no .stgai file has that name.
				type = AvailableStage.GetType().ToString();
			}
			
			var x = new XElement("savedata",
			                     new XElement("stage", type),
			                     new XElement("X", AvailableStage.MainCharacter.X.ToString()),
			                     new XElement("Y", AvailableStage.MainCharacter.Y.ToString())
			                     );
			x.Add(CurrentDataSet.Serialize());
			var doc = new XDocument(x);
			doc.Save(SaveFileName);
		}
	}
}
