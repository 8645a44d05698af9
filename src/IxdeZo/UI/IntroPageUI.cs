/*
 * Fills an intro panel from the shared upgrade state. Awake caches the child labels and the
 * reward-skill widget by name. RefreshUI then rewrites every part of the panel from
 * UpgradeManager.Instance and the current hero. Nothing refreshes on its own, so callers must
 * invoke RefreshUI after Awake has run and again whenever the upgrade data changes.
 */
using UnityEngine;
using IxdeZo.Data;

namespace IxdeZo.UI
{
    public class IntroPageUI : MonoBehaviour
    {

        UILabel Label1;

        UILabel Label2;

        UILabel label_detail;

        GameObject rewardSkill;
        // Use this for initialization
        void Awake()
        {
            LoadContent();
        }

        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// Lookups search by child name anywhere under this object. The reward-skill widget is kept
        /// as a GameObject so that RefreshSkill can toggle it.
        /// </summary>
        void LoadContent()
        {
            Label1 = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "Label1");
            Label2 = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "Label2");
            label_detail = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_detail");

            rewardSkill = FensaVel.UI.MMUIHelper.FindDeepChild(this.gameObject, "rewardSkill").gameObject;
        }

        /// <summary>
        /// RefreshSkill sets the layout first, then the three label texts are written. Each step
        /// writes a different widget and reads UpgradeManager directly.
        /// </summary>
        public void RefreshUI()
        {
            RefreshSkill();
            RefreshLabel1();
            RefreshUpgradeLabel();
            RefreshRewardLabel();
        }

        void RefreshSkill()
        {
            // A null reward and an Id of zero or less both count as no reward skill. In that case
            // the labels move up into the space the hidden widget would take.
            if (UpgradeManager.Instance.CurrentRewardSkill == null ||UpgradeManager.Instance.CurrentRewardSkill.Id <= 0)
            {
                // In both branches Label2 sits 33 units above label_detail (36 − 3 and −111 −
                // (−144)), so the block moves as a unit and keeps its spacing.
                label_detail.transform.localPosition = new Vector3(0, 3, 0);
                Label2.transform.localPosition = new Vector3(0, 36, 0);
                rewardSkill.SetActive(false);

            }
            else
            {
                label_detail.transform.localPosition = new Vector3(0, -144, 0);
                Label2.transform.localPosition = new Vector3(0, -111, 0);

                rewardSkill.SetActive(true);
                // The widget must carry an UpgradeRewardSkillReward component for this call to
                // reach SetSkillInfo.
                rewardSkill.GetComponent<UpgradeRewardSkillReward>().SetSkillInfo(UpgradeManager.Instance.CurrentRewardSkill);
            }
       
       
        }


        void RefreshLabel1()
        {
            string curText = string.Empty;
            string sprName = string.Empty;

            switch (User.Me.CurHero.HeroType)
            {
                case HeroType.Knight:
                    sprName = "KnightDes";
                    break;
                case HeroType.Warrior:
                    sprName = "WarriorDes";
                    break;
                case HeroType.Archer:
                    sprName = "ArcherDes";
                    break;
                case HeroType.Mage:
                    sprName = "MageDes";
                    break;
            }

            // Label1 gets two lines: the hero nickname, a CRLF break, then the reward text.
            curText += UpgradeManager.Instance.CurrentHeroNickName;
            curText += "\r\n";

            curText += UpgradeManager.Instance.CurrentHeroRewardLabel;
  

            Label1.text = curText;

        }

        void RefreshRewardLabel()
        {
            string curText = string.Empty;

            // Each entry is followed by CRLF, so the text ends with a trailing break. An empty
            // list leaves the label empty.
            foreach (var item in UpgradeManager.Instance.RewardLabelList)
            {
                curText += item;
                curText += "\r\n"; 
            }

            label_detail.text = curText;
        }

        void RefreshUpgradeLabel()
        {
            // Any target type other than Upgrade falls to the second localized key.
            if (UpgradeManager.Instance.TargetType == UpgradeType.Upgrade)
            {
                Label2.text = LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_87");
            }
            else
            {
                Label2.text = LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_88");
            }
               
        }
    }

}
