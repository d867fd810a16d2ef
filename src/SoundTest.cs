/*
 * Test GUI, also drawn in the editor, that plays a random clip from the assigned SE or BGM list
 * through SoundManager and stops sound effects, music or both.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SoundTest : MonoBehaviour
{
	[SerializeField] private AudioClip[] seList;
	[SerializeField] private AudioClip[] bgmList;

	void Start()
	{
		// Only logs; the buttons below do nothing while their list is empty.
		if (seList == null || seList.Length == 0)
		{
			Debug.LogError(transform.name + "SEがアタッチされていません");
		}

		if (bgmList == null || bgmList.Length == 0)
		{
			Debug.LogError(transform.name + "BGMがアタッチされていません");
		}
	}

	void OnGUI()
	{
		// GUI.Button is evaluated first, so the button is drawn even when the list is empty.
		// Random.Range with int arguments excludes its maximum, so the index stays inside the
		// list.
		if (GUI.Button( new Rect(Screen.width/2-100,Screen.height/2-50,100,50), "Play SE") && seList != null && 0 < seList.Length)
		{
			int se = Random.Range(0, seList.Length);
			SoundManager.PlaySE(seList[se]);
			Debug.Log(se.ToString());
		}

		if (GUI.Button( new Rect(Screen.width/2,Screen.height/2-50,100,50), "Play BGM") && bgmList != null && 0 < bgmList.Length)
		{
			int bgm = Random.Range(0, bgmList.Length);
			SoundManager.PlayBGM(bgmList[bgm]);
		}

		if (GUI.Button( new Rect(Screen.width/2-150,Screen.height/2+25,100,50), "Stop SE"))
		{
			SoundManager.StopSE();
		}

		if (GUI.Button( new Rect(Screen.width/2-50,Screen.height/2+25,100,50), "Stop BGM"))
		{
			SoundManager.StopBGM();
		}

		if (GUI.Button( new Rect(Screen.width/2+50,Screen.height/2+25,100,50), "Stop Sound"))
		{
			SoundManager.StopSound();
		}

	}
}
