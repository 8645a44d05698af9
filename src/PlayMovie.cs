/*
 * Plays the intro movie once the shared SplashSceneManager.SplashEnd flag is raised, fades the
 * splash image in, and fades it out again after the "Main" scene has loaded. WaitToPlay and
 * LoadScene run as parallel coroutines that meet through showEnd. SplashEnd works as a handshake:
 * it is cleared when playback starts and set again once the fade-out ends.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayMovie : MonoBehaviour {

    [SerializeField]
    private Image splashImage;

    [SerializeField]
    private GameObject UI;

    float fadeInTime = 0.3f;
    float fadeOutTime = 0.3f;
    string filePath = Application.streamingAssetsPath + "/Intro.mp4";


    bool showEnd;

    void Awake()
    {
        // Both objects must survive the load of "Main", because LoadScene keeps running there and
        // destroys them itself at the end.
        DontDestroyOnLoad(UI);
        DontDestroyOnLoad(gameObject);
    }

	// Use this for initialization
	void Start () {
        StartCoroutine(WaitToPlay());
	}

    IEnumerator LoadScene()
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync("Main");

        yield return operation;
        
        // showEnd is set only after WaitToPlay's fade-in, so the fade-out never overlaps it.
        while (!showEnd)
            yield return null;

        float amount = 1;
        while (amount > 0)
        {
            // After WaitForFixedUpdate, Time.deltaTime reads the fixed step. With a 0.02 s step
            // and fadeOutTime 0.3, alpha drops about 0.067 per step and reaches zero after 15
            // steps.
            amount -= Time.deltaTime / fadeOutTime;
            splashImage.color = new Color(1, 1, 1, amount);
            yield return new WaitForFixedUpdate();
        }
        SplashSceneManager.SplashEnd = true;
        Destroy(UI);
        Destroy(gameObject);
    }

    IEnumerator WaitToPlay()
    {
        while (!SplashSceneManager.SplashEnd)
            yield return null;
        SplashSceneManager.SplashEnd = false;
        StartCoroutine(LoadScene());
        Handheld.PlayFullScreenMovie("Intro.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);

        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        PlayerPrefs.SetInt("movie", 1);
        yield return new WaitForSeconds(0.1f);
        float amount = 0;
        while (amount < 1)
        {
            amount += Time.deltaTime / fadeInTime;
            splashImage.color = new Color(1, 1, 1, amount);
            yield return new WaitForFixedUpdate();
        }
        showEnd = true;
    }
}
