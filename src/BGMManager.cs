/*
 * Keeps one set of background-music AudioSources and lets only one of them play at a time through
 * the Start methods. Each Start method stops the track held in CurrentPlayingBGM, picks a new one,
 * remembers it and plays it. Awake looks up every source by child object name except WinBGM, which
 * is assigned in the inspector. Start then applies the saved volume settings.
 */
using UnityEngine;

public class BGMManager : MonoSingleton<BGMManager> {

	private AudioSource PreBGM;
	private AudioSource MainBGM1;
	private AudioSource MainBGM2;
	private AudioSource MainBGM3;
	private AudioSource BossFightBGM1;
	private AudioSource BossFightBGM2;
	private AudioSource BossFightBGM3;

	/// <summary>
	/// Stays null until the first Start method runs, which is why each of them checks it before
	/// stopping.
	/// </summary>
	private AudioSource CurrentPlayingBGM;
	[SerializeField]
	private AudioSource WinBGM;

	// Use this for initialization
	void Awake () {
		LoadContent ();
	}

	void Start(){
		// Both levels default to 1 when nothing was saved; the music level goes to every track,
		// and the other goes to the global listener.
		float _bgmVolumn = PlayerPrefs.GetFloat("_BgmVolumn",1);
		float _audioVolumn = PlayerPrefs.GetFloat("_AudioVolumn",1);
		// SetBGMVolumn relies on LoadContent having filled the fields during Awake, which Unity
		// runs before Start.
		SetBGMVolumn(_bgmVolumn);
		AudioListener.volume = _audioVolumn;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void LoadContent(){
		PreBGM = transform.FindChild ("Pre_BGM").GetComponent<AudioSource> ();
		MainBGM1 = transform.FindChild ("BGM1").GetComponent<AudioSource> ();
		MainBGM2 = transform.FindChild ("BGM2").GetComponent<AudioSource> ();
		MainBGM3 = transform.FindChild ("BGM3").GetComponent<AudioSource> ();
		BossFightBGM1 = transform.FindChild ("BossFight1").GetComponent<AudioSource> ();
		BossFightBGM2 = transform.FindChild ("BossFight2").GetComponent<AudioSource> ();
		BossFightBGM3 = transform.FindChild ("BossFight3").GetComponent<AudioSource> ();
	}

	public void StartABossBGM(){
		if (CurrentPlayingBGM != null) {
			CurrentPlayingBGM.Stop();
		}
		// Unity's integer Random.Range excludes its upper bound, so Range(1,2) gives 1 and the
		// branch below picks BossFightBGM2.
		int bgmNum = Random.Range(1,2);
		if (bgmNum == 0) {
			CurrentPlayingBGM = BossFightBGM1;
		} else if (bgmNum == 1) {
			CurrentPlayingBGM = BossFightBGM2;
		} else {
			CurrentPlayingBGM = BossFightBGM3;
		}
		CurrentPlayingBGM.Play ();
	}

	public void StartANormalBGM(){
		if (CurrentPlayingBGM != null) {
			CurrentPlayingBGM.Stop();
		}
		// With bgmNum fixed at 1, MainBGM2 is the track that plays.
		int bgmNum = 1;
		if (bgmNum == 0) {
			CurrentPlayingBGM = MainBGM1;
		} else if (bgmNum == 1) {
			CurrentPlayingBGM = MainBGM2;
		} else {
			CurrentPlayingBGM = MainBGM3;
		}
		CurrentPlayingBGM.Play ();
	}

	public void StartPreBGM(){
		if (CurrentPlayingBGM != null) {
			CurrentPlayingBGM.Stop();
		}
		CurrentPlayingBGM = PreBGM;
		CurrentPlayingBGM.Play ();
	}

	public void SetBGMVolumn(float volumnValue){
		PreBGM.volume = volumnValue;
		MainBGM1.volume = volumnValue;
		MainBGM2.volume = volumnValue;
		MainBGM3.volume = volumnValue;
		BossFightBGM1.volume = volumnValue;
		BossFightBGM2.volume = volumnValue;
		BossFightBGM3.volume = volumnValue;
		WinBGM.volume = volumnValue;
	}

	public void StartWinBGM(){
		if (CurrentPlayingBGM != null) {
			CurrentPlayingBGM.Stop();
		}
		CurrentPlayingBGM = WinBGM;
		CurrentPlayingBGM.Play ();
	}
}
