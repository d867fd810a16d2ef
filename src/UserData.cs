//------------------------------------------------------------------------------
/// <summary>
/// ユーザーのデータを保存と読み込みを提供する。
/// </summary>
//------------------------------------------------------------------------------
using System.IO;

using UnityEngine;

//==============================================================================
/// <summary>
/// UserData
/// </summary>
//==============================================================================
public class UserData : MonoBehaviour
{

	VersionContext version;
	MyProfileContext profile;
	OptionContext option;
	ResultContext result;
	SecretContext secret;

	[SerializeField] string fileName = "USER";
	string filePath = string.Empty;

	/// <summary>
	/// Set by the first instance to run Awake. Every static member below goes through it, so none
	/// of them can be called before that Awake has run.
	/// </summary>
	static UserData instance = null;

	#region Lifecycle MonoBehaviour

	void Awake ()
	{
		// A later instance only logs an error. It keeps running and builds its own contexts, but
		// the static members keep using the first instance.
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (this.gameObject);
		} else {
			UnityEngine.Debug.LogError(transform.name + " is Singleton");
		}

		if (fileName == null)
		{
			UnityEngine.Debug.LogError("FileNameが指定されていません。");
		}
		createContexts();
	}

	void Start () {
	}

	#endregion

	/// <summary>
	/// Replaces all five contexts with newly constructed ones, which returns every setting and
	/// result to its constructor default. delete relies on this.
	/// </summary>
	void createContexts()
	{
		version = null;
		profile = null;
		option = null;
		result = null;
		secret = null;
		System.GC.Collect();

		version = new VersionContext();
		profile = new MyProfileContext();
		option = new OptionContext();
		result = new ResultContext();
		secret = new SecretContext();
    }

	int save(string fileName)
	{
		// Stores the name and path before writing, so a later Save() or Load() without arguments
		// reuses this file.
		this.fileName = fileName;
		string path = Finder.LocalUserAppDataPath() + Finder.Slash() + fileName;
		filePath = path;
		File.Delete(path);
		// FileMode.Create after the delete starts an empty file. Sections are then written in the
		// order load reads them back: version, profile, option, result.
		BinaryWriter writer = new BinaryWriter(File.Open(path, System.IO.FileMode.Create, FileAccess.Write));
		try
		{
			version.Write(writer);
			profile.Write(writer);
			option.Write(writer);
			result.Write(writer);
        }
		finally
		{
			writer.Close();
		}

		return 0;
	}

	int save()
	{
		return save(this.fileName);
	}

	//ロード//
	int load(string fileName)
	{
		this.fileName = fileName;
		string path = Finder.LocalUserAppDataPath() + Finder.Slash() + fileName;
		filePath = path;
		// Returns -1 before any context is touched, so a missing file leaves the current values as
		// they were.
		if (!File.Exists(path))
		{
			Debug.LogWarning(path + "ファイルが見つかりません");
			return -1;
		}
		BinaryReader reader = new BinaryReader(File.Open(path, System.IO.FileMode.Open, FileAccess.Read));
		try
		{
			// Each failed section returns its own code: -2 version, -3 profile, -4 option, -5
			// result; a file that ends too soon returns -6. Sections read before a failure keep
			// the values from the file.
			if (version.Read(reader) != 0)
			{
				reader.Close();
				return -2;
			}
			if (profile.Read(reader) != 0)
			{
				reader.Close();
				return -3;
			}
			if (option.Read (reader) != 0) {
				reader.Close ();
				return -4;
			}
			if (result.Read(reader) != 0)
			{
				reader.Close();
				return -5;
			}
		}
		catch (EndOfStreamException ex)
		{
			//終了//
			Debug.LogError(ex.StackTrace);
			return -6;
		}
		finally
		{
			reader.Close();
		}
		return 0;
	}

	int load()
	{
		return load(this.fileName);
	}

	//削除//
	int delete()
	{
		// Deletes the file under the current fileName, then resets every context to its defaults.
		File.Delete(Finder.LocalUserAppDataPath() + Finder.Slash() + fileName);
		createContexts();
		return 0;
	}

	public static string FilePath() { return instance.filePath; }

	public static VersionContext Version() { return instance.version; }
	public static MyProfileContext Profile() { return instance.profile; }
	public static OptionContext Option() { return instance.option; }
    public static ResultContext Result() { return instance.result; }
	public static SecretContext Secret() { return instance.secret; }

	public static int Save(string fileName) { return instance.save(fileName); }
	public static int Save() { return instance.save(); }
	public static int Load(string fileName) { return instance.load(fileName); }
	public static int Load() { return instance.load(); }
	public static int Delete() { return instance.delete(); }
	public static UserData GetInstance(){return instance;}

}
