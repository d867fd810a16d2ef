// アクティブの切り替わりを感知して、ハンパ1回だけ再生するヤツ

using UnityEngine;

public class DoActive : MonoBehaviour {
	/// <summary>
	/// Awake runs once, the first time the object becomes active, so the attached animation's
	/// default clip plays then.
	/// </summary>
	void Awake () {
		animation.Play();
	}
}
