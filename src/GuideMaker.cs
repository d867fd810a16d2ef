using UnityEngine;

public class GuideMaker : MonoBehaviour
{
	public GameObject PrefabGuide;

	// Use this for initialization
	private void Start()
	{
		if( this.PrefabGuide == null )
		{
			Debug.LogError( this.transform.name + " : ガイドがアタッチされていません。" );
		}
	}


	public DialogBase Make()
	{
		return ( Instantiate( this.PrefabGuide ) as GameObject ).GetComponent<DialogBase>();
	}
}
