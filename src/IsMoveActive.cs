/*
 * Enables a chosen Behaviour while this object moves at least Difference units per frame, and
 * keeps it enabled for SwellingTime seconds after the last such move.
 */
using UnityEngine;

public class IsMoveActive : MonoBehaviour {

	// 差分値以上なら発火する
	public float Difference = 0.01f;
	
	// 膨らむ時間
	public float SwellingTime = 0.2f;
	
	[SerializeField]
	private Behaviour behaviour;

	float swellingCounter = 0.0f;
	
	Vector3 prevPos = new Vector3();	// 過去の位置
	Vector3 curtPos = new Vector3();	// 現在の位置
	
	Transform thisTransform;
	float distance;		// その回の差分値
		
	// Use this for initialization
	void Start () {
		thisTransform = transform;
		prevPos.Set(thisTransform.position.x, thisTransform.position.y, thisTransform.position.z);
		curtPos.Set(thisTransform.position.x, thisTransform.position.y, thisTransform.position.z);
	}
	
	// Update is called once per frame
	void Update () {
		curtPos.Set(thisTransform.position.x, thisTransform.position.y, thisTransform.position.z);
		
		// 距離を求める
		distance = Vector3.Distance(prevPos, curtPos);
		distance = Mathf.Abs(distance);
		
		// On a moving frame, enable the behaviour and restart the countdown.
		if(Difference <= distance){
			// 発火
			behaviour.enabled = true;
			
			// カウンタリセット
			swellingCounter = SwellingTime;
		}else{
			// May be turned back on below while the countdown is still running.
			behaviour.enabled = false;
		}
		
		// 座標取得
		prevPos.Set(thisTransform.position.x, thisTransform.position.y, thisTransform.position.z);
		
		// On any frame where the countdown has time left, this overrides the disable above, so the
		// behaviour stays on about SwellingTime seconds after movement stops. Once the countdown
		// runs out, the counter is clamped to zero.
		if(0.0f < swellingCounter){
			swellingCounter -= Time.deltaTime;
			behaviour.enabled = true;
		}else{
			swellingCounter = 0.0f;
		}
	}
}
