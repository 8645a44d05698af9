/*
 * Switches a button between two sprite names. SetActive sets both the sprite and the UIButton
 * normal sprite, so the button's normal state keeps the chosen look. It does not change
 * visibility, and it needs Awake to have cached both components first.
 */
using UnityEngine;

public class ToggleButtonhelper : MonoBehaviour
{
	private UISprite theSprite;
	private UIButton theButton;

	void Awake ()
	{
		theSprite=gameObject.GetComponent<UISprite> ();
		theButton=gameObject.GetComponent<UIButton> ();
	}

	public void SetActive(bool isActive)
	{

		if (isActive) {
			theSprite.spriteName="4.1_button_2_1";
			theButton.normalSprite="4.1_button_2_1";
		}
		else
		{
			theSprite.spriteName="4.1_button_2_2";
			theButton.normalSprite="4.1_button_2_2";
		}
	}
	}
