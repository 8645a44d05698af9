using UnityEngine;

/// <summary>
/// Debug helper: D plays the TweenPosition forward, A plays it backward.
/// </summary>
public class TestTweenPos : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        if (Input.GetKeyDown(KeyCode.D))
        {
            GetComponent<TweenPosition>().PlayForward();
        }

        if (Input.GetKeyDown(KeyCode.A))
        {
            GetComponent<TweenPosition>().PlayReverse();
        }
	}
}
