/*
 * Lifts the attached UIPanel to depth 5000 and sorting order 2000 every time the object is
 * enabled.
 */
using UnityEngine;

public class BlockUIHelper : MonoBehaviour 
{
	void Start () 
    {
	    
	}
	
	void Update () 
    {
	    
	}

    void OnEnable()
    {
        GetComponent<UIPanel>().depth = 5000;
        GetComponent<UIPanel>().sortingOrder = 2000;
    }
}
