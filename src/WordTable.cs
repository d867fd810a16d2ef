/*
 * Builds a key-to-word Hashtable from a serialized list when the object wakes, for StringsManager
 * to look up.
 */
using UnityEngine;
using System.Collections;

public class WordTable : MonoBehaviour {
	
	[SerializeField]
	private WordInfo[] wordList;


	public Hashtable words;

	public Hashtable Words{
		get{return this.words; }
	}

	void Awake(){
		if(this.wordList == null
		   || this.wordList.Length == 0){
			Debug.LogError(this.transform.name+" : WordListがありません。");
			// An empty array keeps words non-null, so lookups simply miss.
			this.wordList = new WordInfo[0];
		}
		this.words = new Hashtable(this.wordList.Length);
		foreach(WordInfo info in this.wordList){
			// Hashtable.Add throws on a duplicate or null key, which stops the rest of the list
			// from loading.
			this.words.Add(info.Key, info.Word);
		}
	}
}

[System.Serializable]
public class WordInfo{
	[SerializeField]
	private string key;
	[SerializeField]
	private string word;

	public string Key{
		get{ return this.key; }
	}

	public string Word{
		get{ return this.word; }
	}
}
