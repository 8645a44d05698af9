/*
 * Represents one way to obtain a pet. SetThisPetSource stores the source type and shows a
 * localized hint, and the go button opens the matching screen. After any jump, including Gift,
 * which opens nothing, the pet detail popup and the pet window are closed.
 */
using IxdeZo;
using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;
public class PetTipsItemUI : MonoBehaviour
{

    UILabel label_tips;
    GameObject btn_go;

    PetSourceType thePetSource;

    void Awake()
    {
        LoadContent();
        // This must follow LoadContent, because btn_go is unset until the lookup runs.
        UIEventListener.Get(btn_go).onClick = JumpTo;
    }

    void LoadContent()
    {

        label_tips = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_tips");
        btn_go = MMUIHelper.FindDeepChild(gameObject, "btn_go").gameObject;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetThisPetSource(PetSourceType type)
    {
        thePetSource = type;
        // A source type with no case here leaves the label's earlier text in place.
        switch (thePetSource)
        {
            case PetSourceType.Gift:
                label_tips.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_135");
                break;
            case PetSourceType.PetDrawing:
                label_tips.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_214");
                break;
            case PetSourceType.Secret:
                label_tips.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_215");
                break;
            case PetSourceType.PetStore:
                label_tips.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_216");
                break;
        }
    }

    void JumpTo(GameObject btn)
    {
        switch (thePetSource)
        {
            case PetSourceType.Gift:
                break;
            case PetSourceType.PetDrawing:
                // Drawing and store sources both open the store on its pet page. Secret goes
                // through JumpHelper to the team window.
                MMUIManager.Instance.OpenWindow("StoreWindow", MMUIHelper.Hash("Page", "Pet"));
                break;
            case PetSourceType.Secret:
                JumpHelper.JumpTo("TeamWindow"); break;
            case PetSourceType.PetStore:
                MMUIManager.Instance.OpenWindow("StoreWindow", MMUIHelper.Hash("Page", "Pet"));
                break;
        }
        MMUIManager.Instance.CloseWindow("PetDetailPopup");
        MMUIManager.Instance.CloseWindow("PetWindow");
    }
}
