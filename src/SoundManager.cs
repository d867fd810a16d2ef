/*
 * Keeps a single persistent sound player that plays sound effects and one background track through
 * SoundShot objects spawned from a prefab. Effect requests are queued per frame by playSE and
 * started together in LateUpdate, which limits each frame's count and drops repeated clips. BGM
 * starts at once by replacing the current SoundShot, which fades out while the new one fades in.
 * The public static wrappers forward to the instance stored in Awake, so one SoundManager must
 * have woken before any of them is called.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	public enum SoundID{
		Ok,
		Cancel,
		Cursor,
		Error,
		Max,
	};


	/// <summary>
	/// One queued effect request; Clear resets clip, volume and priority but leaves position.
	/// </summary>
	public struct AudioInfo{
		public AudioClip clip;
		public float volume;
		public int priority;
		public Vector3 position;

		public void Clear(){
			clip = null;
			volume = 0;
			priority = 0;
		}
	}

	/// <summary>
	/// Set by the first SoundManager to wake; later ones only log an error and never become the
	/// instance.
	/// </summary>
	static SoundManager instance = null;

	[SerializeField]
	private GameObject soundShotPrefab;

	/// <summary>
	/// Fixed-size queue filled from index 0 up to seRequestCount and emptied in LateUpdate.
	/// </summary>
	private AudioInfo[] seRequestList;
	private int seRequestCount = 0;

	/// <summary>
	/// Maximum effect requests accepted per frame (queue length); later requests in the same frame
	/// are dropped.
	/// </summary>
	[SerializeField]
	private int CanPlaySEWhithSameFrame = 3;
	/// <summary>
	/// Number of SoundShot slots for effects, and so the most effects alive at once in SoundShot
	/// mode.
	/// </summary>
	[SerializeField]
	private int CanPlaySE = 8;

	private SoundShot[] seShotList;
	private SoundShot bgmShot;

	[SerializeField]
	private float bgmVolumeScale = 1.0f;
	[SerializeField]
	private float seVolumeScale = 1.0f;

	[SerializeField]
	private AudioClip soundOk = null;
	[SerializeField]
	private AudioClip soundCancel = null;
	[SerializeField]
	private AudioClip soundCursor = null;
	[SerializeField]
	private AudioClip soundError = null;

	/// <summary>
	/// Chooses between spawning a SoundShot per effect (true) and PlayOneShot on this object's own
	/// AudioSource (false).
	/// </summary>
	[SerializeField]
	private bool useingSoundShot;

	void Awake(){
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (this.gameObject);
		} else {
			Debug.LogError (this.transform.name+" はSingletonオブジェクトです");
		}

		// Sizes come from the serialized values, so changing them at runtime has no effect after
		// Awake.
		this.seRequestList = new AudioInfo[CanPlaySEWhithSameFrame];
		this.seShotList = new SoundShot[CanPlaySE];

		if(this.soundOk==null
		   || this.soundCancel==null
		   || this.soundCursor==null
		   || this.soundError==null
		   ){
			Debug.LogError(this.transform.name+" : AudioClipがアタッチされていません。");
		}
	}


	/// <summary>
	/// Running in LateUpdate lets every request made during Update be handled together once per
	/// frame.
	/// </summary>
	void LateUpdate(){
		//stocked request SE, play shot SE
		
		if(this.seRequestCount==0){
			return;
		}
		
		if(useingSoundShot){
			for(int i=0; i<seRequestCount; i++){
				bool isPlay = false;
				for(int j=0; j<this.seShotList.Length; j++){
					// A slot counts as free when empty or when its SoundShot was destroyed,
					// because Unity's == treats a destroyed object as null.
					if(this.seShotList[j] == null){
						GameObject go = Instantiate(this.soundShotPrefab) as GameObject;
						this.seShotList[j] = go.GetComponent<SoundShot>();
						if(this.seShotList[j]==null){
							Debug.LogError(this.transform.name+" : not found SoundShot");
						}
						this.seShotList[j].Fade = false;
						// DefaultVolume keeps the unscaled volume so SetVolumeScale can recompute
						// it later. For example, volume 0.3 with seVolumeScale 0.5 gives
						// Source.volume 0.15. Playback itself begins in SoundShot.Start.
						this.seShotList[j].DefaultVolume = this.seRequestList[i].volume;
						this.seShotList[j].Source.clip = this.seRequestList[i].clip;
						this.seShotList[j].Source.volume = this.seRequestList[i].volume*this.seVolumeScale;
						this.seShotList[j].Source.loop = false;									
						isPlay = true;
						break;
					}
				}
				
				if(!isPlay){
					Debug.LogWarning("Play SE failed not empty : "+this.seRequestList[i].clip.name);
				}
				// Each request is cleared whether or not it played, so its clip no longer blocks
				// the duplicate check in playSE.
				this.seRequestList[i].Clear();
			}
		}
		else{
			for(int i=0; i<seRequestCount; i++){
				bool isPlay = false;
				for(int j=0; j<this.seShotList.Length; j++){
					if(this.seShotList[j] == null){
						// The volume is scaled the same way as in SoundShot mode.
						this.audio.PlayOneShot(seRequestList[i].clip, seRequestList[i].volume*this.seVolumeScale);
						isPlay = true;
						break;
					}
				}
				
				if(!isPlay){
					Debug.LogWarning("Play SE failed not empty : "+this.seRequestList[i].clip.name);
				}
				this.seRequestList[i].Clear();
			}
		}
		// Resetting the count empties the queue for the next frame.
		this.seRequestCount = 0;
	}
	
	private void playSE(AudioClip clip, Vector3 position, float volume, int priority){
		
		// A full queue drops the request without any log.
		if(this.seRequestList.Length <= seRequestCount){
			return;
		}
		
		//Check same SE
		foreach(AudioInfo info in this.seRequestList){
			if(info.clip == clip){
				return;
			}
		}
		
		this.seRequestList[this.seRequestCount].clip = clip;
		this.seRequestList[this.seRequestCount].volume = volume;
		this.seRequestList[this.seRequestCount].priority = priority;
		this.seRequestList[this.seRequestCount].position = position;
		this.seRequestCount++;
	}

	private void playSE(AudioClip clip, Vector3 position, float volume){
		this.playSE(clip, position, volume, 0);
	}
	
	private void playSE(AudioClip clip, Vector3 position){
		this.playSE(clip, position, 1.0f, 0);
	}
	
	private void playSE(AudioClip clip){
		this.playSE(clip, Vector3.zero, 1.0f, 0);
	}

	/// <summary>
	/// position and priority are accepted but not used for BGM playback.
	/// </summary>
	private void playBGM(AudioClip clip, Vector3 position, float volume, int priority){

		//すでに再生中ならスルー
		if(bgmShot && bgmShot.Source.clip == clip){
			this.bgmShot.DefaultVolume = volume;
			this.bgmShot.Source.volume = volume * this.bgmVolumeScale;
			return;
		}

		//古い曲はStop
		this.stopBGM();

		GameObject go = Instantiate(this.soundShotPrefab) as GameObject;
		this.bgmShot = go.GetComponent<SoundShot>();
		if(bgmShot == null){
			Debug.LogError(this.transform.name+" : SoundShotがアタッチされていません。");
		}
		// SoundShot.Start reads Source.volume as its fade-in target, so the volume set below is
		// the level the track fades up to.
		this.bgmShot.Fade = true;
		this.bgmShot.FadeInDuration = 1.5f;
		this.bgmShot.FadeOutDuration = 1.5f;
		this.bgmShot.DefaultVolume = volume;

		this.bgmShot.Source.clip = clip;
		this.bgmShot.Source.volume = volume*this.bgmVolumeScale;

		this.bgmShot.Source.loop = true;
	}
	
	private void playBGM(AudioClip clip, Vector3 position, float volume){
		this.playBGM(clip, position, volume, 0);
	}
	
	private void playBGM(AudioClip clip, Vector3 position){
		this.playBGM(clip, position, 1.0f, 0);
	}
	
	private void playBGM(AudioClip clip){
		this.playBGM(clip, Vector3.zero, 1.0f, 0);
	}


	private void stopSound(){
		this.stopSE();
		this.stopBGM();
	}

	/// <summary>
	/// Effects are created with Fade off, so Kill stops and destroys them at once.
	/// </summary>
	private void stopSE(){
		foreach(SoundShot ss in this.seShotList){
			if(ss){
				ss.Kill();
			}
		}
	}

	private void stopBGM(){
		if(this.bgmShot){
			this.bgmShot.Kill();
			this.bgmShot = null;
		}
	}

	/// <summary>
	/// The stored scale applies to future requests, and live shots are rescaled from their
	/// DefaultVolume.
	/// </summary>
	private void setVolumeScaleSE(float scale){
		this.seVolumeScale = scale;
		foreach(SoundShot ss in this.seShotList){
			if(ss){
				ss.SetVolumeScale(scale);
			}
		}
	}

	/// <summary>
	/// Only the current track is rescaled; a track still fading out keeps its old volume.
	/// </summary>
	private void setVolumeScaleBGM(float scale){
		this.bgmVolumeScale = scale;
		if(this.bgmShot){
			this.bgmShot.SetVolumeScale(scale);
		}
	}
	
	/// <summary>
	/// Every known ID uses 0.3; Max or an unknown value logs an error and returns 1.0.
	/// </summary>
	private float getVolumePlaySound(SoundID id){
		float ret = 1.0f;
		switch(id){
		case SoundID.Ok:
			ret = 0.3f;
			break;
		case SoundID.Cancel:
			ret = 0.3f;
			break;
		case SoundID.Cursor:
			ret = 0.3f;
			break;
		case SoundID.Error:
			ret = 0.3f;
			break;
		default:
			Debug.LogError(this.transform.name+" : 指定されたサウンドが見つかりませんでした。 : "+id.ToString());
			break;
		}
		return ret;
	}

	/// <summary>
	/// Maps an ID to its serialized clip; priority is not passed on.
	/// </summary>
	private void playSound(SoundID id, Vector3 position, float volume, int priority){
		switch(id){
		case SoundID.Ok:
			this.playSE(this.soundOk, position, volume);
			break;
		case SoundID.Cancel:
			this.playSE(this.soundCancel, position, volume);
			break;
		case SoundID.Cursor:
			this.playSE(this.soundCursor, position, volume);
			break;
		case SoundID.Error:
			this.playSE(this.soundError, position, volume);
			break;
		default:
			Debug.LogError(this.transform.name+" : 指定されたサウンドが見つかりませんでした。 : "+id.ToString());
			break;
		}
	}
	
	private void playSound(SoundID id, Vector3 position, float volume){
		this.playSound(id, position, volume, 0);
	}
	
	/// <summary>
	/// Without an explicit volume, the per-ID default from getVolumePlaySound (0.3) is used.
	/// </summary>
	private void playSound(SoundID id, Vector3 position){
		this.playSound(id, position, this.getVolumePlaySound(id), 0);
	}
	
	private void playSound(SoundID id){
		this.playSound(id, Vector3.zero, this.getVolumePlaySound(id), 0);
	}

	public static void PlaySE(AudioClip clip, Vector3 position, float volume, int priority){
		GetInstance().playSE(clip, position, volume, priority);
	}
	
	public static void PlaySE(AudioClip clip, Vector3 position, float volume){
		GetInstance().playSE(clip, position, volume);
	}
	
	public static void PlaySE(AudioClip clip, Vector3 position){
		GetInstance().playSE(clip, position);
	}
	
	public static void PlaySE(AudioClip clip){
		GetInstance().playSE(clip);
	}
	
	public static void PlayBGM(AudioClip clip, Vector3 position, float volume, int priority){
		GetInstance().playBGM(clip, position, volume, priority);
	}
	
	public static void PlayBGM(AudioClip clip, Vector3 position, float volume){
		GetInstance().playBGM(clip, position, volume);
	}
	
	public static void PlayBGM(AudioClip clip, Vector3 position){
		GetInstance().playBGM(clip, position);
	}
	
	public static void PlayBGM(AudioClip clip){
		GetInstance().playBGM(clip);
	}
	
	public static void StopSound(){
		GetInstance().stopSound();
	}
	
	public static void StopSE(){
		GetInstance().stopSE();
	}
	
	public static void StopBGM(){
		GetInstance().stopBGM();
	}
	
	public static void SetVolumeScaleSE(float scale){
		GetInstance().setVolumeScaleSE(scale);
	}
	
	public static void SetVolumeScaleBGM(float scale){
		GetInstance().setVolumeScaleBGM(scale);
	}


	/// <summary>
	/// Returns null until a SoundManager has run Awake.
	/// </summary>
	public static SoundManager GetInstance(){
		return instance;
	}
	public static void PlaySound(SoundID id, Vector3 position, float volume){
		GetInstance().playSound(id, position, volume);
	}
	
	public static void PlaySound(SoundID id, Vector3 position){
		GetInstance().playSound(id, position);
	}
	
	public static void PlaySound(SoundID id){
		GetInstance().playSound(id);
	}

}
