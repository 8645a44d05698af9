/*
 * A warning panel held in a static Instance: Awake hides it and makes the confirm button quit the
 * app, and Show reactivates it and plays its tween forward.
 */
using UnityEngine;

public class NetworkWarning : MonoBehaviour {
    [SerializeField]
    GameObject btn_confirm;
    public static NetworkWarning Instance;
    private void Awake()
    {
        UIEventListener.Get(btn_confirm).onClick = delegate (GameObject buttonGo)
        {
            Application.Quit();
        };
        Instance = this;
        this.gameObject.SetActive(false);
    }
    public void Show()
    {
        this.gameObject.SetActive(true);
        GetComponent<TweenGroupController>().PlayForward();
    }
}
