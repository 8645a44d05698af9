/*
 * A popup shows a chat sender's head icon, name and hero type, with buttons to close it, add the
 * sender to the block list, or ban them. The button fields are only assigned in LoadContent, so it
 * has to run before OnInitialize attaches the click handlers. OnWindowOpen reads the ChatLineData
 * stored under the "chatData" key of the opening hashtable. It keeps that line for the button
 * handlers and fills the widgets through InitPopup. A listener registered for "Data" during
 * initialization is removed again in OnDestroy.
 */
using System.Collections;
using UnityEngine;
using UnityEngine;
using FensaVel.UI;
using IxdeZo;
using IxdeZo.UI;
using IxdeZo.Data;

public class ChatterInfoPopupUI : MMUIBaseWindow {

    private GameObject closeBtn;
    private GameObject putBlackBtn;
    private GameObject banBtn;

    private UISprite headIcon;
    private UISprite headLine;
    
    private UILabel nameLabel;
    private UILabel lvlLabel;
    private UILabel heroTypeLabel;
    private UILabel powerLabel;

    /// <summary>
    /// Line whose sender is shown. It is set on every open and read by the blacklist and ban
    /// handlers, so OnWindowOpen must have run before either button is clicked.
    /// </summary>
    private ChatLineData thisChatData;

    public override void OnInitialize()  {
        base.OnInitialize();

        // Subscribes EventHandler to "Data" messages. The matching RemoveListener in OnDestroy
        // keeps the manager from calling into a destroyed window.
        Register("Data");

        UIEventListener.Get(closeBtn).onClick = OnCloseButtonClick;
        UIEventListener.Get(putBlackBtn).onClick = OnPutBlackButtonClick;
        UIEventListener.Get(banBtn).onClick = OnBanButtonClick;
    }

    public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData) {
        base.OnWindowOpen(hash, windowInfoData);

        // The `as` cast gives null if the entry is missing or of another type, and InitPopup
        // dereferences it. Callers must therefore pass a ChatLineData under "chatData".
        ChatLineData thedata = hash["chatData"] as ChatLineData;
        thisChatData = thedata;
        InitPopup(thedata);
    }

    public override void OnDestroy() {
        MessageManager.Instance.RemoveListener(EventHandler, "Data");
        base.OnDestroy();
    }

    /// <summary>
    /// Each widget is looked up by child name anywhere under this window, so these names must match
    /// the window's hierarchy.
    /// </summary>
    public override void LoadContent() {
        headIcon = MMUIHelper.FindDeepChild(gameObject, "headIcon").gameObject.GetComponent<UISprite>();

        nameLabel = MMUIHelper.FindDeepChild(gameObject, "label_name").gameObject.GetComponent<UILabel>();
        lvlLabel = MMUIHelper.FindDeepChild(gameObject, "label_level").gameObject.GetComponent<UILabel>();
        heroTypeLabel = MMUIHelper.FindDeepChild(gameObject, "label_heroType").gameObject.GetComponent<UILabel>();
        powerLabel = MMUIHelper.FindDeepChild(gameObject, "label_power").gameObject.GetComponent<UILabel>();

        closeBtn = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
        putBlackBtn = MMUIHelper.FindDeepChild(gameObject, "btn_black").gameObject;
        banBtn = MMUIHelper.FindDeepChild(gameObject, "btn_ban").gameObject;

        headLine = MMUIHelper.FindDeepChild(gameObject, "headLine").gameObject.GetComponent<UISprite>();
    }

    public void Register( string type ) {
        MessageManager.Instance.AddListener(EventHandler, type);
    }
    
    public void Obsolete() {
    }

    public void EventHandler( string key, Hashtable hash ){
        if (gameObject.activeSelf) {
        }
    }
    
    void OnCloseButtonClick(GameObject btn){
        MMUIManager.Instance.CloseWindow("ChatterInfoPopup"); 
    }

    void OnPutBlackButtonClick(GameObject btn){

        // Stores the sender's UUID, name and hero type in the chat room's block list, then shows a
        // short localized confirmation.
        ChatRoomDataManager.Instance.AddToBlackList(thisChatData.SenderUUID, thisChatData.SenderName, thisChatData.SenderHeroType);

        MessageHelper.ShowShortMessage( LocalizationHelper.FormatString("LOCAL_TEXT_CS_508") );
    }

    /// <summary>
    /// Users whose author level is normal get a short localized notice, and the sender's UUID is
    /// then passed to BanAPlayer.
    /// </summary>
    void OnBanButtonClick(GameObject btn) {

        if (ChatRoomDataManager.Instance.MyAuthor == ChatterAuthor.normal) {
            MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_509"));
        }

        ChatRoomDataManager.Instance.BanAPlayer(thisChatData.SenderUUID);
    }
    
    public void InitPopup(ChatLineData data) {
        // The head sprite is chosen per hero type. Any other type keeps whatever sprite the icon
        // showed before.
        switch (data.SenderHeroType) {
            case HeroType.Archer:
                headIcon.spriteName = "ding_2_3";
                break;
            case HeroType.Warrior:
                headIcon.spriteName = "ding_2_2";
                break;
            case HeroType.Mage:
                headIcon.spriteName = "ding_2_4";
                break;
            case HeroType.Knight:
                headIcon.spriteName = "ding_2_1";
                break;
        }

        heroTypeLabel.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_88" ,HeroUIUtil.GetHeroTypeDes(data.SenderHeroType, 1)) ;
        nameLabel.text = data.SenderName;
        // Level and power are cleared rather than filled, so values from a previously shown sender
        // do not remain.
        lvlLabel.text = string.Empty;
        powerLabel.text = string.Empty;

        // The blacklist button is shown on every open. The ban button is hidden unless the local
        // user is an admin and the current room is not a guild room.
        putBlackBtn.SetActive(true);
        banBtn.SetActive(false);

        if (ChatRoomDataManager.Instance.MyAuthor == ChatterAuthor.admin && !ChatRoomDataManager.Instance.isInGuildRoom ) {
            banBtn.SetActive(true);
        }
    }

}
