/*
 * Fills one activity page whose text and button target depend on CurrentType, which must be set
 * before RefreshUI runs. SetActivityInfo writes the time range label. RefreshUI sets the title,
 * content and button labels, and rebinds the go button to open the matching window and close the
 * EDActivityPopup window. The content text is then copied into ActivityTips so that the help
 * button shows the same text.
 */
using System;
using IxdeZo;
using IxdeZo.Data;
using IxdeZo.UI;
using FensaVel;
using FensaVel.Guider;
using FensaVel.UI;
using UnityEngine;
using XLua;

[LuaCallCSharp(GenFlag = GenFlag.No)]
public class DoublePageUI : BaseSecondPage {
    /// <summary>
    /// Selects the branch in RefreshUI. A value not listed there leaves the labels as they were,
    /// but ActivityTips is still copied from label_content.
    /// </summary>
    public DoubleActivityType CurrentType;
    private UILabel label_title;
    private UILabel label_content;
    private UILabel label_btn;
    private GameObject btn_go;
    
    void Awake()
    {
        LoadContent();
    }
    private void LoadContent()
    {
        // label_timecount is not declared in this class, so it comes from BaseSecondPage. Filling
        // it here lets SetActivityInfo write to it.
        label_timecount = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_timecount");
        label_title = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_title");
        label_content = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_content");
        label_btn = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_btn");
        btn_go = MMUIHelper.FindDeepChild(gameObject, "btn_go").gameObject;
    }

    public override void SetActivityInfo(ActivityInfo activity)
    {
        if (activity == null)
            return;

        // A begin date at or before year 1000 counts as unset. This covers default(DateTime),
        // which is year 1, and such activities show a fixed text instead of a range.
        if (activity.BeginDate <= new DateTime(1000,1,1))
        {
            label_timecount.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_12");
        }
        else
        {
            // Begin and end use one pattern of month, day and hour, with no year or minutes.
            label_timecount.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_13", 
                activity.BeginDate.ToString("MM月dd日HH點"), activity.EndDate.ToString("MM月dd日HH點"));
        }
        
    }

    public override void RefreshUI()
    {
        switch (CurrentType)
        {
            case DoubleActivityType.DoubleDungeon:
                label_title.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_39");
                label_content.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_40");
                label_btn.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_41");
                // Each case assigns onClick rather than adding to it, so calling RefreshUI again
                // replaces the earlier handler instead of stacking another one.
                UIEventListener.Get(btn_go).onClick = delegate(GameObject go)
                {
                    JumpHelper.JumpTo("DungeonWindow");
                    MMUIManager.Instance.CloseWindow("EDActivityPopup");
                };
                break;
            case DoubleActivityType.DoubleSecret:
                label_title.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_42");
                label_content.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_43");
                label_btn.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_44");
                UIEventListener.Get(btn_go).onClick = delegate(GameObject go)
                {
                    JumpHelper.JumpTo("TeamWindow");
                    MMUIManager.Instance.CloseWindow("EDActivityPopup");
                };
                break;
            case DoubleActivityType.DoublePvp:
                label_title.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_45");
                label_content.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_46");
                label_btn.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_47");
                UIEventListener.Get(btn_go).onClick = delegate(GameObject go)
                {
                    JumpHelper.JumpTo("PvpWindow");
                    MMUIManager.Instance.CloseWindow("EDActivityPopup");
                };
                break;
            case DoubleActivityType.GeniusDiscount:
                label_title.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_48");
                // Para1 is read as a fraction and scaled by ten, so "0.8" becomes 8, and that
                // number goes into the text. GetActivity must return an activity here, or the call
                // fails.
                label_content.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_49", 
                    (EDActivityManager.Instance.GetActivity(ActivityModel.十连抽打折).Para1.ToFloat() * 10f).ToString());
                label_btn.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_50");
                UIEventListener.Get(btn_go).onClick = delegate(GameObject go)
                {
                    // The store page opens only if the Genius module is unlocked. Otherwise a
                    // message shows and the popup stays open.
                    if (GuiderManager.Instance.UnlockedModuleList.Contains(ModuleEnum.Genius))
                    {
                        MMUIManager.Instance.OpenWindow("StoreWindow", MMUIHelper.Hash("Page", "Genius"));
                        MMUIManager.Instance.CloseWindow("EDActivityPopup");
                    }
                    else
                    {
                        MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_430"));
                    }
                };
                break;
            case DoubleActivityType.PetDiscount:
                label_title.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_51");
                label_content.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_52",
                    (EDActivityManager.Instance.GetActivity(ActivityModel.宠物打折).Para1.ToFloat() * 10f).ToString());
                label_btn.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_50");
                // Uses the same gate as the genius case, but checks PetCommon and shows its own
                // message key.
                UIEventListener.Get(btn_go).onClick = delegate(GameObject go)
                {
                    //首先判断是否开启宠物
                    if (GuiderManager.Instance.UnlockedModuleList.Contains(ModuleEnum.PetCommon))
                    {
                        MMUIManager.Instance.OpenWindow("StoreWindow", MMUIHelper.Hash("Page", "Pet"));
                        MMUIManager.Instance.CloseWindow("EDActivityPopup");
                    }
                    else
                    {
                        MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_CS_TEXT_HYPNUS_4"));
                    }
                };
                break;
            case DoubleActivityType.MakeDiscount:
                label_title.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_53");
                label_content.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_54",
                    (EDActivityManager.Instance.GetActivity(ActivityModel.铁匠铺打折).Para1.ToFloat() * 10f).ToString());
                label_btn.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_55");
                // This case has no unlock check, and the melt window opens directly on its Make
                // page.
                UIEventListener.Get(btn_go).onClick = delegate(GameObject go)
                {
                    MMUIManager.Instance.OpenWindow("MeltWindow", MMUIHelper.Hash("SelectPage", "Make"));
                    MMUIManager.Instance.CloseWindow("EDActivityPopup");
                };
                break;
        }
        

        // Set after the switch so that the help text matches the content just written.
        ActivityTips = label_content.text;
        // The help button is looked up on every refresh rather than in LoadContent. Its handler
        // reads ActivityTips when clicked, so it shows the latest value.
        btn_help = MMUIHelper.FindDeepChild(gameObject, "btn_help").gameObject;
        UIEventListener.Get(btn_help).onClick = delegate(GameObject go)
        {
            MessageHelper.ShowNormalText(ActivityTips, LocalizationHelper.FormatString("LOCAL_TEXT_CS_463"));
        };
    }
}
