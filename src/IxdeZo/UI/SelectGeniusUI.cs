/*
 * Drives one genius slot on the main genius screen. A slot has a locked page and an unlocked page,
 * and the unlocked page is either empty or shows an equipped genius. GeniusWindowUI calls
 * SetLocked and SetEmptyDes on every slot, then SetGeniusInfo on the unlocked ones; thisGeniusInfo
 * and slotId then decide what the buttons do. Clicking the icon or the empty slot opens a detail
 * or choose popup for this slot, and the upgrade button levels the genius in place. GeniusUIUtil
 * at the end builds the sprite names used here and in the other genius windows.
 */
using UnityEngine;
using IxdeZo.Data;
using IxdeZo;
using FensaVel.UI;

namespace IxdeZo.UI
{
    public class SelectGeniusUI : MonoBehaviour
    {
        GameObject page_unlocked;
        GameObject page_locked;

        GameObject empty;
        UILabel empty_des;
        GameObject equiped;

        GameObject btn_emptySelect;

        GameObject btn_genius;
        UISprite GeniusFrame;

        UILabel label_gTitle;
        UILabel label_des;
        GameObject exp;

        UILabel detail;

        GameObject btn_upgrade;
        GameObject haveNew;

        GeniusInfo thisGeniusInfo;

        /// <summary>
        /// Slot number passed on to the popups; GeniusWindowUI sets it 1-based.
        /// </summary>
        int slotId;

        void Awake()
        {
            LoadContent();
            // The empty-slot button and the icon share one handler, which branches on whether a
            // genius is set.
            UIEventListener.Get(btn_emptySelect).onClick = ShowGeniusDetail;
            UIEventListener.Get(btn_genius).onClick = ShowGeniusDetail;
            UIEventListener.Get(btn_upgrade).onClick = UpgradeGenius;
        }

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }


        /// <summary>
        /// An empty slot shows the marker when any genius is available to pick. A filled slot shows
        /// it when new genius data exists and this genius is in the level-up list. The marker lives
        /// on the unlocked page.
        /// </summary>
        void RefreshNewLogic()
        {
            haveNew.SetActive(false);
            NewLogicManager logic = Singleton<NewLogicManager>.Instance;
            if (thisGeniusInfo==null&&logic.AvailableGeniusList.Count>0)
            {
                haveNew.SetActive(true);
            }

            if (thisGeniusInfo != null && logic.HaveNewGenius && Singleton<NewLogicManager>.Instance.GeniusToLevelUp.Contains(thisGeniusInfo))
            {
                haveNew.SetActive(true);
            }
        }

        public void LoadContent()
        {
            page_unlocked = MMUIHelper.FindDeepChild(gameObject, "unlocked").gameObject;
            page_locked = MMUIHelper.FindDeepChild(gameObject, "locked").gameObject;

            empty = MMUIHelper.FindDeepChild(page_unlocked, "empty").gameObject;
            // The requirement label is looked up under the locked page, while the other widgets
            // come from the unlocked page.
            empty_des = MMUIHelper.FindDeepChild<UILabel>(page_locked, "des");
            equiped = MMUIHelper.FindDeepChild(page_unlocked, "equiped").gameObject;

            btn_emptySelect = MMUIHelper.FindDeepChild(empty, "btn_selectGenius").gameObject;

            btn_genius = MMUIHelper.FindDeepChild(equiped, "geIcon").gameObject;
            GeniusFrame = MMUIHelper.FindDeepChild<UISprite>(btn_genius, "frame");

            label_gTitle = MMUIHelper.FindDeepChild<UILabel>(equiped, "label_gTitle");
            label_des = MMUIHelper.FindDeepChild<UILabel>(equiped, "label_des");
            exp = MMUIHelper.FindDeepChild(equiped, "exp").gameObject;

            btn_upgrade = MMUIHelper.FindDeepChild(equiped, "btn_upgrade").gameObject;
            haveNew = MMUIHelper.FindDeepChild(page_unlocked, "haveNew").gameObject;


        }

        //select or normal
        public void SetGeniusInfo(GeniusInfo gInfo, int sId)
        {
            // reset page
            page_unlocked.gameObject.SetActive(true);
            page_locked.gameObject.SetActive(false);

            thisGeniusInfo = gInfo;
            slotId = sId;
            // Runs before the null branch so the marker reflects the new value, including the
            // empty-slot case.
            RefreshNewLogic();

            if (gInfo == null)
            {
                empty.gameObject.SetActive(true);
                equiped.gameObject.SetActive(false);
            }
            else
            {
                empty.gameObject.SetActive(false);
                equiped.gameObject.SetActive(true);
                thisGeniusInfo = gInfo;
                slotId = sId;

                // RefreshUI reads thisGeniusInfo directly, so it is called only once a genius is
                // known to be set.
                RefreshUI();
            }

        }

        public void SetEmptyDes(string des)
        {
            empty_des.text = des;
        }

        /// <summary>
        /// The icon and the button's normal sprite use the same name so the button keeps the genius
        /// icon. The exp child shows progress through its own GeniusExpUI.
        /// </summary>
        public void RefreshUI()
        {
            btn_genius.GetComponent<UISprite>().spriteName = GeniusUIUtil.GetGeniusIconSprite(thisGeniusInfo);
            btn_genius.GetComponent<UIButton>().normalSprite = GeniusUIUtil.GetGeniusIconSprite(thisGeniusInfo);
            GeniusFrame.spriteName = GeniusUIUtil.GetGeniusFrameSprite(thisGeniusInfo);
            label_gTitle.text = MMUIHelper.BuildString(thisGeniusInfo.LocalName, "  ", thisGeniusInfo.CurrentLevel, LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_55"));
            label_des.text = thisGeniusInfo.LocalEffectDes;
            exp.GetComponent<GeniusExpUI>().SetGeniusInfo(thisGeniusInfo);
            
            // The upgrade button is hidden only at max level. Otherwise, a press that cannot level
            // up shows a message in UpgradeGenius.
            if (thisGeniusInfo.ReachMaxLevel)
            {
                btn_upgrade.SetActive(false);
            }
            else
            {
                btn_upgrade.SetActive(true);
            }

        }

        /// <summary>
        /// Only the page visibility changes; the stored genius and slot stay as they were.
        /// </summary>
        public void SetLocked()
        {
            page_locked.gameObject.SetActive(true);
            page_unlocked.gameObject.SetActive(false);
        }

        public void UpgradeGenius(GameObject button)
        {
            if (thisGeniusInfo.IsLevelUpAvailable)
            {
                thisGeniusInfo.LevelUp();
                RefreshUI();
                RefreshNewLogic();
            }
            else
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_59"));
            }
        }

        public void ShowGeniusDetail(GameObject button)
        {
            if (thisGeniusInfo != null)
            {
                // The detail popup receives both the genius and the slot, while the choose popup
                // below needs only the slot.
                Singleton<MMUIManager>.Instance.OpenWindow("GeniusDetailPopup", MMUIHelper.Hash("GeniusInfo", thisGeniusInfo, "SlotId", slotId));
            }
            else
            {
                Singleton<MMUIManager>.Instance.OpenWindow("ChooseGeniusPopup", MMUIHelper.Hash("SlotId", slotId));
            }
        }
    }
}

/// <summary>
/// Sprite names are a prefix plus a number: genius Id 7 gives "tf_7", and QualityLevel 3 gives
/// "kuang_3". The two icon overloads build the same name, one from a GeniusInfo and one from a bare
/// id.
/// </summary>
public class GeniusUIUtil
{
    public static string GetGeniusIconSprite(IxdeZo.Data.GeniusInfo genius)
    {
        return "tf_" + genius.Id;
    }
    public static string GetGeniusIconSprite(int id)
    {
        return "tf_" + id;
    }

    public static string GetGeniusFrameSprite(IxdeZo.Data.GeniusInfo genius)
    {
        return "kuang_" +  genius.QualityLevel;

    }

}
