/*
 * A font list loaded as a prefab; each entry pairs a font descriptor text asset with its material.
 */
using UnityEngine;

public class FontTable : MonoBehaviour {

	public FontInfo[] fontList;


	/// <summary>
	/// An empty or unassigned list is only logged.
	/// </summary>
	void Awake(){

		if(this.fontList == null
		   || this.fontList.Length == 0){
			Debug.LogError(this.transform.name+" : FontListがありません。");
		}
	}
}

[System.Serializable]
public class FontInfo{
	[SerializeField]
	private TextAsset descriptor;
	[SerializeField]
	private Material mat;

	public TextAsset Descriptor{
		get{ return this.descriptor; }
	}

	public Material Mat{
		get{ return this.mat; }
	}
}
