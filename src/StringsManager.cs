/*
 * Holds the active language's word table and font table and applies them to SpriteText labels.
 * LoadStrings picks an i18n resource folder from a language number, instantiates its fonts and
 * strings prefabs under this persistent object, and destroys the previous pair. GetWord and
 * SetString read those tables through the static instance, so LoadStrings must have run first.
 * SystemLanguageToLanguageNumber gives the number LoadStrings expects.
 */
using UnityEngine;

public class StringsManager : MonoBehaviour {

	public enum LANGUAGE{ ENGLISH = 0, JAPANESE = 1, KOREAN = 2 };	// LoadStrings: 0 en/, 1 jp/, others en/ with an error log

	public enum FontType{
		Text = 0,
		Title = 1,

		Max =2,
		Default = Text,
	};

	//Singleton
	static StringsManager instance = null;
	
	[SerializeField]
	private FontType defaultFontType = FontType.Text;
	
	//表示するフォントの指定
	private FontTable fontTable = null;
	
	private WordTable wordTable = null;

	/// <summary>
	/// -1 means nothing is loaded yet, so the first LoadStrings call always loads.
	/// </summary>
	private int languageNumber = -1;
	
	void Awake(){
		if (instance == null) {
			//初回のみ発生。生成・登録・シーン跨ぎ設定を行う
			instance = this;
			DontDestroyOnLoad (this.gameObject);
		} else {
			Debug.LogError(this.transform.name+" is Singleton");
		}
	}

	private void loadStrings(int language){

		//同じ言語ならロードしない
		if(this.languageNumber == language){
			return;
		}
		this.languageNumber = language;


		Debug.Log(this.transform.name+" : loadStrings language["+language+"]");
		string path = "i18n/";
		// An unlisted number falls back to en/ but is still stored, so asking for it again does
		// not reload.
		switch(this.languageNumber){
		case 0:
			path += "en/";
			break;
		case 1:
			path += "jp/";
			break;
		default:
			Debug.LogError("未割当のフォントが指定されました："+this.languageNumber);
			path += "en/";
			break;
		}
		string fontPath = path + "fonts";
		Debug.Log(fontPath);
		
		if(this.fontTable){
			Destroy(this.fontTable.gameObject);
		}
		// The fonts prefab must exist under a Resources folder at "i18n/<lang>/fonts"; Awake on
		// WordTable and FontTable runs during Instantiate.
		this.fontTable = ((GameObject)Instantiate(Resources.Load(fontPath))).GetComponent<FontTable>();

		if(this.fontTable == null){
			Debug.LogError(this.transform.name+" : "+fontPath+"が見つかりません。");
		}
		// Parenting under this object keeps the tables alive across scene loads along with the
		// manager.
		this.fontTable.transform.parent = this.transform;

		string wordsPath = path + "strings";
		Debug.Log(wordsPath);
		
		if(this.wordTable){
			Destroy(this.wordTable.gameObject);
		}
		
		this.wordTable = ((GameObject)Instantiate(Resources.Load(wordsPath))).GetComponent<WordTable>();
		
		if(this.wordTable == null){
			Debug.LogError(this.transform.name+" : "+wordsPath+"が見つかりません。");
		}
		this.wordTable.transform.parent = this.transform;

		//FontTable数チェック(Title+Text=2)
		if((int)FontType.Max < this.fontTable.fontList.Length){
			Debug.LogError(this.transform.name+" : FontTableの数が不正です。"+(int)FontType.Max+"<"+this.fontTable.fontList.Length);
		}
	}

	public static StringsManager GetInstance(){
		return instance;
	}



	/// <summary>
	/// Lookup is exact and case-sensitive on the Hashtable key.
	/// </summary>
	public static string GetWord(string key){

		//見つからなければキー自身を返す
		if(instance.wordTable.words.ContainsKey(key)){
			return (string)instance.wordTable.words[key];	
		}
		return key;
	}


	public static void SetString(SpriteText sprite, string key, FontType type){
		
		if(sprite == null){
			Debug.LogError(GetInstance().transform.name+" : key["+key.ToString()+"]");
			return;
		}
	
		//空センテンスをはさみ、内部フォント情報をリフレッシュ
		sprite.Text = string.Empty;
		// The FontType value is used as the list index (Text 0, Title 1), so the loaded table
		// needs an entry at that index.
		sprite.SetFont(instance.fontTable.fontList[(int)type].Descriptor, instance.fontTable.fontList[(int)type].Mat);
		
		sprite.Text = GetWord(key);
	}
	
	public static void SetString(SpriteText sprite, string key){
		SetString(sprite, key, FontType.Text);
	}



	public static void LoadStrings(int language){
		instance.loadStrings(language);
	}

	/// <summary>
	/// Only Japanese maps to 1 (jp/); every other system language gives 0 (en/), so Korean gives 0.
	/// </summary>
	public static int SystemLanguageToLanguageNumber(SystemLanguage system){
		int ret = 0;
		
		switch(system){
		case SystemLanguage.Japanese:
			ret = 1;
			break;
		default:
			ret = 0;
			break;
		}

		return ret;
	}

}
