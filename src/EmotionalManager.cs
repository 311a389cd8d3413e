/*
 * Picks one spoken reaction from the race state in GameManager and plays it as a language-specific
 * clip. Emotional schedules PlayEmotional after a random delay. PlayEmotional walks a fixed
 * priority chain and calls at most one line method, which builds a Resources path from the folder
 * suffix set in Start plus a random index. PlayClip plays the clip on a temporary GameObject.
 */
using UnityEngine;

public class EmotionalManager : MonoBehaviour {

	public static EmotionalManager instance{ get; private set;}
	/// <summary>
	/// One-shot flags: once set, the damage and half-track lines never play again for this
	/// component.
	/// </summary>
	private bool saidDamage;
	private bool saidHalfTrack;
	public bool nextIsAJump;
	public bool jumpFailed;
	/// <summary>
	/// Latches that let each public jump flag produce its line only once; nothing here clears them.
	/// </summary>
	private bool nextIsAJump_;
	private bool jumpFailed_;
	private string langFolder;

	/// <summary>
	/// Reads GameManager.instance, so GameManager must already exist; any language other than
	/// Italian uses the English folder suffix.
	/// </summary>
	void Start () {
		switch(GameManager.instance.language){
			case GameManager.Language.English :
			langFolder = "-en";
			break;
			case GameManager.Language.Italian :
			langFolder = "-it";
			break;
			default :
			langFolder = "-en";
			break;
		}
	}

	public void Emotional () {
		// The float Random.Range gives a delay from 1.5 to 2.5 seconds; each call queues its own
		// PlayEmotional, so rapid calls stack lines.
		Invoke("PlayEmotional", Random.Range (1.5f,2.5f));
	}
	void PlayEmotional () {
		// Only the first matching branch runs, so damage above 60 outranks everything until it has
		// been spoken once.
		if(GameManager.instance.damageAmount > 60 && !saidDamage){
			Damage();
			saidDamage =true;
		}else if(GameManager.instance.actualTrackPos > GameManager.roadNum/2 && !saidHalfTrack){
			Half();
			saidHalfTrack = true;
		}else if (GameManager.instance.actualTrackPos > GameManager.roadNum/1.25f){
			if(GameManager.roadNum - GameManager.instance.actualTrackPos > 2){
				Finish();
			}
		}else if(  jumpFailed && !jumpFailed_){
			FailedJump();
			jumpFailed_ = true;
		}else if( nextIsAJump && !nextIsAJump_ ){
			Jump();
			nextIsAJump_ = true;
		}else if(GameManager.instance.actualSpeed > 0.12f){
			Slow();
		}else if(GameManager.instance.actualRPM < 70){
			Fast();
		}else if(GameManager.instance.curvesWithoutIncidents > 1){
			Good();
		}else{
			Normal();
		}
	}
	void Damage () {
		if(GameManager.instance.language == GameManager.Language.English){
			// The int Random.Range excludes its upper bound, so English picks damage0 or damage1.
			PlayClip(Resources.Load("Sfx"+langFolder+"/Emotional/damage"+ Random.Range(0,2))as AudioClip);			
		}else{
			PlayClip(Resources.Load("Sfx"+langFolder+"/Emotional/damage0")as AudioClip);						
		}
	}
	void Fast(){
		if(GameManager.instance.language == GameManager.Language.English){
			PlayClip(Resources.Load("Sfx"+langFolder+"/Emotional/fast"+ Random.Range(0,12))as AudioClip);			
		}else{
			PlayClip(Resources.Load("Sfx"+langFolder+"/Emotional/fast" + Random.Range(0,2))as AudioClip);						
		}
	}
	void Finish(){
		if(GameManager.instance.language == GameManager.Language.English){
			PlayClip(Resources.Load("Sfx"+langFolder+"/Emotional/finish"+ Random.Range(0,8))as AudioClip);			
		}else{
			PlayClip(Resources.Load("Sfx"+langFolder+"/Emotional/finish" + Random.Range(0,3))as AudioClip);						
		}
	}
	void Good(){
		if(GameManager.instance.language == GameManager.Language.English){
			PlayClip(Resources.Load("Sfx"+langFolder+"/Emotional/good"+ Random.Range(0,15))as AudioClip);			
		}else{
			PlayClip(Resources.Load("Sfx"+langFolder+"/Emotional/good" + Random.Range(0,3))as AudioClip);						
		}
	}
	void Half(){
		if(GameManager.instance.language == GameManager.Language.English){
			PlayClip(Resources.Load("Sfx"+langFolder+"/Emotional/half"+ Random.Range(0,4))as AudioClip);			
		}else{
			PlayClip(Resources.Load("Sfx"+langFolder+"/Emotional/half0")as AudioClip);						
		}
	}
	void Normal(){
		if(GameManager.instance.language == GameManager.Language.English){
			PlayClip(Resources.Load("Sfx"+langFolder+"/Emotional/normal"+ Random.Range(0,20))as AudioClip);			
		}else{
			PlayClip(Resources.Load("Sfx"+langFolder+"/Emotional/normal" + Random.Range(0,9))as AudioClip);						
		}
	}

	void Slow(){
		if(GameManager.instance.language == GameManager.Language.English){
			PlayClip(Resources.Load("Sfx"+langFolder+"/Emotional/slow"+ Random.Range(0,12))as AudioClip);			
		}else{
			PlayClip(Resources.Load("Sfx"+langFolder+"/Emotional/slow" + Random.Range(0,4))as AudioClip);						
		}
	}
		void Jump () {
		if(GameManager.instance.language == GameManager.Language.English){
			PlayClip(Resources.Load("Sfx"+langFolder+"/Emotional/jump"+ Random.Range(0,3))as AudioClip);			
		}else{
			PlayClip(Resources.Load("Sfx"+langFolder+"/Emotional/jump0")as AudioClip);						
		}
	}
		void FailedJump () {
		if(GameManager.instance.language == GameManager.Language.English){
			PlayClip(Resources.Load("Sfx"+langFolder+"/Emotional/jumpfail"+ Random.Range(0,2))as AudioClip);			
		}else{
			PlayClip(Resources.Load("Sfx"+langFolder+"/Emotional/jumpfail0")as AudioClip);						
		}
	}
	
		/// <summary>
		/// A failed Resources.Load passes null and clip.ToString throws; the sound object is
		/// destroyed after clip.length seconds.
		/// </summary>
		public AudioSource PlayClip(AudioClip clip){
		GameObject soundGameObject = new GameObject(clip.ToString());
		AudioSource audioSource = soundGameObject.AddComponent<AudioSource>();
		audioSource.clip=clip;
		audioSource.Play();
		audioSource.volume=1;
		Destroy(soundGameObject,clip.length);
		return audioSource;
	}

	void Awake(){
		instance = this;
	}
}
