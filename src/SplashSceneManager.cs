/*
 * Shows a splash screen that survives the load of the first game scene. One image fades in while
 * the scene loads. Once both the load and the fade-in are done, a second image fades out, the
 * static SplashEnd flag is set and the splash objects are destroyed. The showEnd field is the only
 * link between the two coroutines.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class SplashSceneManager : MonoBehaviour {

    [SerializeField]
    private GameObject UI;

    [SerializeField]
    private Image splashImage;

    [SerializeField]
    private Image splashImage2;

    private bool showEnd = false;
    private float fadeInTime = 0.3F;
    private float fadeOutTime = 0.3F;
    public static bool SplashEnd;

    public static bool IsQuickSDK;
    public static string channelName = "brateZo";
    void Awake()
    {
        // Keeps the splash UI and this object alive across the scene load started in LoadScene,
        // which destroys both itself at the end.
        DontDestroyOnLoad(UI);
        DontDestroyOnLoad(gameObject);
    }

    // Use this for initialization
    void Start()
    {
        StartCoroutine(SplashEffect());
        StartCoroutine(LoadScene());
        
        IxviVexDataLog.LogDeviceUser();
    }

    IEnumerator LoadScene()
    {
        string sceneName = "Main";

        // Intro is chosen only on Android when PlayerPrefs has no "movie" key; every other case
        // loads Main.
        if(!PlayerPrefs.HasKey("movie"))
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                sceneName = "Intro";        
            }
        }

        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneName);
        yield return operation;

        while (!showEnd)
        {
            yield return null;
        }

        float a = 1;
        while (a > 0)
        {
            // Alpha falls by deltaTime divided by fadeOutTime, so with 0.3 seconds it reaches 0
            // after about 0.3 seconds of frames.
            a -= Time.deltaTime / fadeOutTime;
            splashImage2.color = new Color(1, 1, 1, a);
            yield return new WaitForFixedUpdate();
        }

        SplashEnd = true;

        Destroy(UI);
        Destroy(gameObject);
    }

    IEnumerator SplashEffect()
    {
        float a = 0;

        while (a < 1)
        {
            a += Time.deltaTime / fadeInTime;
            splashImage.color = new Color(1, 1, 1, a);
            yield return new WaitForFixedUpdate();
        }
        showEnd = true;
    }
}
