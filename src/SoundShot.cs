/*
 * Plays one AudioSource clip and manages its life through a small state machine: an optional
 * fade-in, playback, an optional fade-out, then self-destruction. The owner sets Fade, durations,
 * clip and volume before the first frame, because Start reads them to choose the initial state and
 * the fade target. Update advances whichever state is current, and Kill either starts the fade-out
 * or destroys the object at once.
 */
using UnityEngine;



public class SoundShot : MonoBehaviour {
	
	enum State{
		FadeIn,
		FadeOut,
		Play,
		Dead,
	};
	
	/// <summary>
	/// When true, playback fades in from silence and Kill fades out instead of stopping at once.
	/// </summary>
	public bool Fade;
	
	[HideInInspector]
	public AudioSource Source;
	
	public float FadeOutDuration = 1.0f;
	public float FadeInDuration = 1.0f;
	
	[HideInInspector]
	public float DefaultVolume = 1.0f;
	
	
	private State state;
	private float fadeCount;
	private float startVolume;
	private float targetVolume;
	private float fadeDuration;
	
	/// <summary>
	/// Start time in real seconds for non-looping clips, used by play() to decide when the clip has
	/// finished.
	/// </summary>
	private float realtime;
	
	#region MonoBehaviour implementation
	
	/// <summary>
	/// The object survives scene loads, so a sound keeps playing through a scene change.
	/// </summary>
	void Awake(){
		DontDestroyOnLoad(this.gameObject);
		this.Source = this.audio;
	}

	void Start () {
		// Without a clip the object destroys itself at once, or begins a fade-out if Fade is set.
		if(this.Source.clip == null){
			Debug.LogError(this.transform.name+" : AudioClipが指定されていません。");
			this.Kill();
			return;
		}

		//Prepare
		if(this.Fade){
			this.state = State.FadeIn;
			// The volume set before Start becomes the fade target, and playback begins silent.
			this.targetVolume = this.Source.volume;
			this.startVolume = 0.0f;
			this.Source.volume = 0.0f;
			this.fadeCount = 0.0f;
			this.fadeDuration = this.FadeInDuration;
		}
		else{
			this.state = State.Play;
		}

		if(!this.Source.loop){
			this.realtime = Time.realtimeSinceStartup;
		}

		//Play
		this.Source.Play();
	}

	void Update () {
		//Do
		if(this.state == State.Play){
			this.play();
		}
		if(this.state == State.FadeIn){
			this.fadeIn();
		}
		if(this.state == State.FadeOut){
			this.fadeOut();
		}
	}
	
	#endregion

	
	private void play(){
		if(!this.Source.loop
		   && this.Source.clip.length <= Time.realtimeSinceStartup-this.realtime){
			Destroy(this.gameObject);
		}
	}

	private void fadeIn(){
		if(this.doFade()){
			this.state = State.Play;
		}
	}
	
	private void fadeOut(){
		if(this.doFade()){
			this.kill();									
		}
	}
	
	private bool doFade(){

		bool isEnd = false;
		// Progress runs from 0 to 1 over fadeDuration seconds. For example, 1.5 seconds at 0.03 s
		// per frame adds 0.02 each frame, so the fade ends after about 75 frames.
		this.fadeCount += Time.deltaTime / this.fadeDuration;
		
		if(1.0f <= this.fadeCount){
			this.fadeCount = 1.0f;
			isEnd = true;
		}
		
		// Linear blend: at fadeCount 0.5 with start 0.6 and target 0, the volume is 0.3.
		this.Source.volume = this.targetVolume * this.fadeCount + this.startVolume * (1.0f - this.fadeCount);
		
		return isEnd;
	}
	
	private void kill(){
		if(audio){
			this.Source.Stop();
		}
		this.state = State.Dead;
		Destroy(this.gameObject);
	}


	public void QuickKill(){
		this.kill();
	}

	/// <summary>
	/// The fade-out begins from the current volume, even part way through a fade-in.
	/// </summary>
	public void Kill(){
		if(this.Fade){
			this.state = State.FadeOut;
			this.targetVolume = 0.0f;
			this.startVolume = this.Source.volume;
			this.fadeCount = 0.0f;
			this.fadeDuration = this.FadeOutDuration;
		}
		else{
			this.kill();	
		}
	}
	//ボリューム補正
	public void SetVolumeScale(float scale){
		this.Source.volume = this.DefaultVolume * scale;
	}

	public void SetMute(bool mute){
		this.Source.mute = mute;
	}


}
