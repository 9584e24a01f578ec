/*
 * Plays music and sound effects through two AudioSources that Awake finds by path under pManagers,
 * so those objects must exist before this component wakes. Music fades run in FixedUpdate, which
 * moves the music volume by pFadeSpeed each fixed step until it reaches volumeMusic or zero. After
 * each level load, Update moves both sources to the main camera's position. Deactivate stops that
 * and halts the music. The volume setters store the level that fade-ins also use as their target.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	public enum Fade {None, In, Out}

	public	float	pFadeSpeed = 0.03f;
	
	public	Camera	pCamera;
	public	AudioClip[]	pMusic;
	public	AudioClip[]	pSFX;
	private	Camera	ptrCamera;
	private	GameObject	ptrBackground;
	private	Transform	ptrBackgroundTransform;
	private	AudioSource	ptrBackgroundAudio;
	private	GameObject	ptrSFX;
	private	Transform	ptrSFXTransform;
	private	AudioSource	ptrSFXAudio;
	
	public	float	volumeMusic;
	public	float	volumeSFX;
	private bool	pMusicOn;
	private float	pTimer;
	private Fade	pFadeDir;
	private bool 	followCamera;
	
	private string volumeMusicString = "volumeMusic";
	private string volumeSFXString = "volumeSFX";
	
	public string VolumeMusicString
	{
		get{return volumeMusicString;}
	}
	
	public string VolumeSFXString
	{
		get{return volumeSFXString;}
	}
	
	void Awake() 
	{
		pMusicOn = false;
		pTimer = Time.time + 0.25f;
		pFadeDir = Fade.None;
		
		ptrCamera = Camera.main;
		
		string bgName = "pManagers/pAudBackground";
		ptrBackground = GameObject.Find(bgName);
		if(ptrBackground==null)
			Debug.LogError("ERROR: (" + gameObject.name + ") coudn't find + " + bgName);
		ptrBackgroundTransform = ptrBackground.transform;
		ptrBackgroundAudio = ptrBackground.audio;
		
		string sfxName = "pManagers/pAudSFX"; 
		ptrSFX = GameObject.Find(sfxName);
		if(ptrSFX==null)
			Debug.LogError("ERROR: (" + gameObject.name + ") coudn't find + " + sfxName);
		ptrSFXTransform = ptrSFX.transform;
		ptrSFXAudio = ptrSFX.audio;
	}
	
	
	void FixedUpdate() {
		switch(pFadeDir) {
			case Fade.In:
				ptrBackgroundAudio.volume += pFadeSpeed;
				// The overshoot check snaps to the target: from 0, with speed 0.03 and volumeMusic
				// 0.5, the 17th step reaches 0.51 and is set back to 0.5.
				if(ptrBackgroundAudio.volume > volumeMusic) {
					pFadeDir = Fade.None;
					ptrBackgroundAudio.volume = volumeMusic;
				}
				break;
			case Fade.Out:
				ptrBackgroundAudio.volume -= pFadeSpeed;
				if(ptrBackgroundAudio.volume <= 0) {
					pFadeDir = Fade.None;
					ptrBackgroundAudio.volume = 0;
				}
				break;
		}
	}
	
	void Update() 
	{
		if(followCamera) 
		{
			ptrBackgroundTransform.position = ptrCamera.transform.position;
			ptrSFXTransform.position = ptrCamera.transform.position;
		}
	}
	
	public void Deactivate()
	{
		followCamera = false;
		StopMusic();
	}

	public void PlaySFX(int Index) {
		// PlayOneShot lets effects overlap on the one source, and an Index outside pSFX throws.
		if(pSFX[Index]!=null) ptrSFXAudio.PlayOneShot(pSFX[Index]);
	}
	
	public void PlayMusic(int Index) {
		if(pMusic[Index]!=null)
		{
			// Stopping first makes the new clip start from its beginning, even if the same clip
			// was already playing.
			ptrBackgroundAudio.Stop();
			ptrBackgroundAudio.clip = pMusic[Index];
			ptrBackgroundAudio.Play();
		}
	}
	
	public bool IsMusicPlaying() {
		return ptrBackgroundAudio.isPlaying;
	}
	public bool IsSFXPlaying() {
		return ptrSFXAudio.isPlaying;
	}
	
    public void StopMusic()
    {
        ptrBackgroundAudio.Stop();
    }

    public void FadeMusic(Fade Dir)
    {
        pFadeDir = Dir;
    }
	
	public void SetMusicVolume(float Vol)
	{
		// Only values above 1 are clamped.
		if(Vol>1.0f) Vol = 1.0F;
		volumeMusic = Vol;
		ptrBackgroundAudio.volume = volumeMusic;
	}

	public void SetSFXVolume(float Vol)
	{
		if(Vol>1.0f) Vol = 1.0F;
		volumeSFX = Vol;
		ptrSFXAudio.volume = volumeSFX;
	}
	
    public void PauseMusic() {
        ptrBackgroundAudio.Pause();
    }
	
	public void PauseSFX() {
		ptrSFXAudio.Pause();
	}

    public void ResumeMusic() {
        ptrBackgroundAudio.Play();
    }
	
	public void ResumeSFX() {
		ptrSFXAudio.Play();
	}
	
	void OnLevelWasLoaded()
	{
		// Camera.main is looked up again because the previous scene's camera may be gone.
		ptrCamera = Camera.main;
		followCamera = true;
	}
}
