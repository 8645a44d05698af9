/*
 * Shows one line saying where a genius can be obtained, with a go button that opens the matching
 * window. GeniusGeneratePopupUI instantiates this item and calls SetThisGeniusSource, which stores
 * the genius and its source and sets the text. JumpTo later switches on that stored source, so the
 * setter must run before the button is pressed.
 */
using UnityEngine;
using IxdeZo;
using IxdeZo.Data;

public class GeniusTipsItemUI : MonoBehaviour
{
    UILabel label_tips;
    GameObject btn_go;

    GeniusSourceType TheGeniusSource;
    GeniusInfo TheGenius;

    void Awake()
    {
        LoadContent();

        // LoadContent must run first so that btn_go is assigned before the click listener is
        // attached to it.
        UIEventListener.Get(btn_go).onClick = JumpTo;
    }

    void LoadContent()
    {
        label_tips = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_tips");
        btn_go = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "btn_go").gameObject;
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Depends on label_tips, which Awake assigns. For the Stage source, the text is filled with
    /// the LocalName of the StageManager entry whose ID equals genius.FirstOccurStage. The other
    /// two sources use fixed text, and any other value leaves the label unchanged.
    /// </summary>
    public void SetThisGeniusSource(GeniusInfo genius,GeniusSourceType type)
    {
        TheGeniusSource=type;
        TheGenius = genius;

        switch (type)
        {
            case GeniusSourceType.PrivilegeGift:
                label_tips.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_135");
                break;

            case GeniusSourceType.Store:
                label_tips.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_136");
                break;

            case GeniusSourceType.Stage:
                label_tips.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_137",
                    Singleton<StageManager>.Instance.StageInfoList.Find(t => t.ID == genius.FirstOccurStage).LocalName);
                break;

            default:
                break;
        }


    }

    void JumpTo(GameObject btn)
    {
        switch (TheGeniusSource)
        {
            case GeniusSourceType.PrivilegeGift:
                Singleton<FensaVel.UI.MMUIManager>.Instance.OpenWindow("PrivilegePopup");
                break;

            case GeniusSourceType.Store:
                Singleton<FensaVel.UI.MMUIManager>.Instance.OpenWindow("StoreWindow",FensaVel.UI.MMUIHelper.Hash("Page","Genius"));
                break;

            case GeniusSourceType.Stage:
				// If the hero has not reached the stage, a short message is shown and the method
				// returns early, so the pet windows below stay open.
				if((int)User.Me.CurHero.CurMaxStage<TheGenius.FirstOccurStage)
				{
					MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_576"));
					return ;
				}
                // Focuses the big map on the genius's first stage, with Rush set to 1.
                Singleton<FensaVel.UI.MMUIManager>.Instance.OpenWindow("BigMapWindow",
					FensaVel.UI.MMUIHelper.Hash("FocusID",TheGenius.FirstOccurStage,"Rush",1));
                break;

            default:
                break;
        }
        // Every path that does not return early, including default, closes both pet windows after
        // the switch.
        Singleton<FensaVel.UI.MMUIManager>.Instance.CloseWindow("PetDetailPopup");
        Singleton<FensaVel.UI.MMUIManager>.Instance.CloseWindow("PetWindow");
    }
}
