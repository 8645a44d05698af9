using UnityEngine;

/// <summary>
/// Empty behaviour: Start and Update do nothing, so it has no effect on the object it is attached
/// to.
/// </summary>
public class RefreshGeniusFragUI : MonoBehaviour {

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
