/*
 * Drives one selectable area tile. Awake caches its child widgets, and SetThisInfo binds a
 * TeamSecretInfo, draws it and makes the tile clickable. A click then either shows a refusal
 * message or hands the area to SecretStageManager. Lock state comes from comparing the current
 * hero's level with the area's OpenLevel, and both RefreshUI and ChooseSecret repeat that
 * comparison. RefreshUI reads thisSecretInfo, so it must not run before SetThisInfo.
 */
using UnityEngine;
using IxdeZo.Data;


namespace IxdeZo.UI
{
    public class SecretChooseItemUI : MonoBehaviour
    {

        UILabel label_areaTitle;

        GameObject lockItem;

        UILabel label_openLevel;

        GameObject tipsItem;

        UISprite tipsIcon;

        UILabel label_tips;

        GameObject challengeLayer;

        UILabel label_challengeLayer;

        Transform spine;

        /// <summary>
        /// Bound by SetThisInfo and read by both the display and the click handler.
        /// </summary>
        TeamSecretInfo thisSecretInfo;

        void Awake()
        {
            LoadContent();
        }

        public void LoadContent()
        {
            label_areaTitle = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_areaTitle");
            lockItem = FensaVel.UI.MMUIHelper.FindDeepChild(this.gameObject, "lockItem").gameObject;
            // label_openLevel, label_challengeLayer and the tip widgets are searched for under
            // their parent containers, not the whole tile.
            label_openLevel = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(lockItem, "label_openLevel");

            challengeLayer = FensaVel.UI.MMUIHelper.FindDeepChild(this.gameObject, "challengeLayer").gameObject;
            label_challengeLayer = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(challengeLayer, "label_challengeLayer");

            spine = FensaVel.UI.MMUIHelper.FindDeepChild(this.gameObject, "spine");

            tipsItem = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "tipsItem").gameObject;
            tipsIcon = FensaVel.UI.MMUIHelper.FindDeepChild<UISprite>(tipsItem, "tipsIcon");
            label_tips = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(tipsItem, "label_tips");

        }

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        public void SetThisInfo(TeamSecretInfo SecretInfo)
        {
            thisSecretInfo = SecretInfo;
            // The tile is drawn before the click handler is attached. Assigning onClick replaces
            // any earlier handler, so rebinding a tile does not stack clicks.
            RefreshUI();

            UIEventListener.Get(this.gameObject).onClick = ChooseSecret;
        }

        public void RefreshUI()
        {
            // The tile's own sprite is picked by area ID, for example ID 4 gives "5.6_fuben_4".
            string triggerName = "5.6_fuben_" + thisSecretInfo.ID.ToString();
            GetComponent<UISprite>().spriteName = triggerName;
            label_areaTitle.text = thisSecretInfo.LocalTitle;
            // The area is locked when the hero level is below OpenLevel; at an equal level it is
            // open.
            bool isLocked = User.Me.CurHero.CurLevel < thisSecretInfo.OpenLevel;
            label_openLevel.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_246", thisSecretInfo.OpenLevel);

            lockItem.SetActive(isLocked);

            // Pass-state tips appear only on unlocked tiles, with icon and text chosen by
            // HasAllPass.
            if (isLocked)
            {
                tipsItem.SetActive(false);
            }
            else
            {
                tipsItem.SetActive(true);
                if (thisSecretInfo.HasAllPass)
                {
                    tipsIcon.spriteName = "zhandou_6_4";
                    label_tips.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_247", 1);
                }
                else
                {
                    tipsIcon.spriteName = "zhandou_6_3";
                    label_tips.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_248");
                }
            }

            // Layer 0 hides both the progress line and the spine figure. The figure is the child
            // named "h" plus the hero type's integer value, so each hero type needs a matching
            // child under spine.
            if (thisSecretInfo.CurrentLayer == 0)
            {
                challengeLayer.SetActive(false);
                FensaVel.UI.MMUIHelper.FindDeepChild(spine.gameObject, "h" + ((int)User.Me.CurHero.HeroType).ToString()).gameObject.SetActive(false);
            }
            else
            {
                // A started area that is still locked keeps its progress line hidden.
                challengeLayer.SetActive(User.Me.CurHero.CurLevel >= thisSecretInfo.OpenLevel);
                FensaVel.UI.MMUIHelper.FindDeepChild(spine.gameObject, "h" + ((int)User.Me.CurHero.HeroType).ToString()).gameObject.SetActive(true);
            }

            // The NGUI colour tag opens on the current layer and closes after the total. With
            // layer 2 of 5 the arguments are "[3fcbff]2" and "5[-]", so the whole fraction is
            // coloured.
            label_challengeLayer.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_249", "[3fcbff]" + thisSecretInfo.CurrentLayer.ToString(), thisSecretInfo.TotalLayer.ToString() + "[-]");

        }

        /// <summary>
        /// The lock check comes before the finished check, so a locked area that is also finished
        /// shows the lock message.
        /// </summary>
        public void ChooseSecret(GameObject btn)
        {
            if (User.Me.CurHero.CurLevel < thisSecretInfo.OpenLevel)
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_664"));
                return;
            }

            if (thisSecretInfo.IsFinished)
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_665"));
                return;
            }

            SecretStageManager.Instance.ChooseSecret(thisSecretInfo);

        }
    }

}
