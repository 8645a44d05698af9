/*
 * Page tab button tagged with a PageType that swaps between the "5.7_button_1" active look and the
 * "5.7_button_2" inactive look.
 */
using UnityEngine;
using IxdeZo.UI;

public class PetButtonToggle : MonoBehaviour {

    public PageType TheButtonType;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// normalSprite is set along with spriteName so the button keeps that look after hover or
    /// press.
    /// </summary>
    public void SetActive(bool isActive)
    {
        if (isActive)
        {
            gameObject.GetComponent<UISprite>().spriteName = "5.7_button_1";
            gameObject.GetComponent<UIButton>().normalSprite = "5.7_button_1";
        }
        else
        {
            gameObject.GetComponent<UISprite>().spriteName = "5.7_button_2";
            gameObject.GetComponent<UIButton>().normalSprite = "5.7_button_2";
        }
    }
}
