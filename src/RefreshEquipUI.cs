using UnityEngine;

/// <summary>
/// Behaviour with empty Start and Update, so attaching it to an object changes nothing at runtime.
/// </summary>
public class RefreshEquipUI : MonoBehaviour {

	// Use this for initialization
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
