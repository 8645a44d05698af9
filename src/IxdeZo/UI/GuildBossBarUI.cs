/*
 * Shows one guild boss entry with its icon, name and remaining HP, and handles its challenge
 * button. InitBar stores the boss data, makes sure local boss info is loaded, and sets the locked,
 * defeated and HP display. A click runs several availability checks, selects the matching boss in
 * GuildDataManager, and opens a confirmation popup. The popup's yes action starts the fight.
 */
using UnityEngine;
using FensaVel.UI;
using IxdeZo;
using IxdeZo.Data;
using IxdeZo.Stage;
using IxdeZo.Utils;
using FensaVel;

namespace IxdeZo.UI
{
    public class GuildBossBarUI : MonoBehaviour
    {
        private GameObject mask;
        private UISprite icon;
        private GameObject redCross;
        private GameObject challengeBtn;
        private GameObject defeatedFlag;
        private UISprite HPbar;
        private UILabel nameLabel;
        private UILabel HPLabel;

        /// <summary>
        /// Set by InitBar. The click handler matches bosses against its BossID.
        /// </summary>
        public GuildBossSimpleData thisBossData;
        private static System.Action cip;

        private void Awake()
        {
            LoadContent();

            UIEventListener.Get(challengeBtn).onClick = OnChallengeBtnClick;
        }

        private void LoadContent()
        {
            mask = MMUIHelper.FindDeepChild(this.gameObject, "mask").gameObject;
            icon = MMUIHelper.FindDeepChild(this.gameObject, "icon").gameObject.GetComponent<UISprite>();
            redCross = MMUIHelper.FindDeepChild(this.gameObject, "redCross").gameObject;
            challengeBtn = MMUIHelper.FindDeepChild(this.gameObject, "btn_challenge").gameObject;
            defeatedFlag = MMUIHelper.FindDeepChild(this.gameObject, "defeatedFlag").gameObject;
            HPbar = MMUIHelper.FindDeepChild(this.gameObject, "fillbar").gameObject.GetComponent<UISprite>();
            nameLabel = MMUIHelper.FindDeepChild(this.gameObject, "name").gameObject.GetComponent<UILabel>();
            HPLabel = MMUIHelper.FindDeepChild(this.gameObject, "hplabel").gameObject.GetComponent<UILabel>();
        }

        private void OnChallengeBtnClick(GameObject btn)
        {
            // Checks run in order: challenge chances left, gameplay state, then the fight time
            // window. The first failure stops the click.
            if (GuildDataManager.Instance.MyCurrentGuildStatus.BossInfo.ChallengeChanceRemain == 0)
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_583"));//没有挑战次数了，帮派BOSS每天2次挑战机会哦
                return;
            }

            if (!IxdeZo.Utils.Singleton<StageShell>.Instance.GetChallengeAvailable())//gameplay状态变了，就不发请求了
            {
                return;
            }
            // Called before the fight-availability flag below is read.
            GuildDataManager.Instance.GetGuildBossData();
            if (!GuildDataManager.Instance.MyCurrentGuildStatus.BossInfo.IsGuildBossFightAvailable)
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_584"));//帮派BOSS的挑战时间已过，请在下次的挑战时间再尝试吧
                return;
            }
            // The last boss with a matching LevelID wins. With no match, CurSelectGuildBoss keeps
            // its previous value.
            foreach (var guildboss in GuildDataManager.Instance.AllGuildBossInfoList)
            {
                if (guildboss.LevelID == thisBossData.BossID)
                {
                    GuildDataManager.Instance.CurSelectGuildBoss = guildboss;
                }
            }

            // The lambda reads CurSelectGuildBoss only when Yes is pressed, not at the time of the
            // click.
            System.Action YesAction = () =>
                {
                    GuildDataManager.Instance.StartGuildBossFight(GuildDataManager.Instance.CurSelectGuildBoss.LevelID);
                };
            string content = LocalizationHelper.FormatString("LOCAL_TEXT_CS_585");//自动战斗开启公会Boss战斗，是否确认开启？
            MMUIManager.Instance.OpenWindow("NormalMessagePopup", MMUIHelper.Hash("content", content, "action_yes", YesAction));

        }

        public void InitBar(GuildBossSimpleData bossd)
        {
            thisBossData = bossd;
            // Fills the local boss list on first use so the lookup below can find a match.
            if (GuildDataManager.Instance.AllGuildBossInfoList.Count == 0)
            {
                GuildDataManager.Instance.PrepareLocalData();
            }
            GuildBossInfo bossinfo = null;
            foreach (var guildboss in GuildDataManager.Instance.AllGuildBossInfoList)
            {
                if (guildboss.LevelID == thisBossData.BossID)
                {
                    bossinfo = guildboss;
                }
            }
            // The lock mask is cleared before the early return, so a boss with no local info shows
            // unlocked.
            mask.SetActive(false);

            if (bossinfo == null)
            {
                return;
            }

            // The boss list is indexed with BossID - 2, which reads the previous boss's entry. For
            // example, boss 3 checks index 1. The mask stays on while that boss still has HP.
            if (bossd.BossID > 1 && GuildDataManager.Instance.MyCurrentGuildStatus.BossInfo.GuildBossDataList[bossd.BossID - 2].HPRemain != 0)
            {
                mask.SetActive(true);
            }
            challengeBtn.SetActive(true);
            defeatedFlag.SetActive(false);
            redCross.SetActive(false);
            // A boss at zero HP hides the challenge button and shows the defeated flag and red
            // cross.
            if (bossd.HPRemain == 0)
            {
                challengeBtn.SetActive(false);
                defeatedFlag.SetActive(true);
                redCross.SetActive(true);
            }

            // IDs outside 1 to 12 keep whatever icon was set before.
            switch (bossd.BossID)
            {
                case 1:
                    icon.spriteName = "BOSSH_1_1";
                    break;
                case 2:
                    icon.spriteName = "BOSSH_1_2";
                    break;
                case 3:
                    icon.spriteName = "BOSSH_1_3";
                    break;
                case 4:
                    icon.spriteName = "BOSSH_3_1";
                    break;
                case 5:
                    icon.spriteName = "BOSSH_3_2";
                    break;
                case 6:
                    icon.spriteName = "BOSSH_3_3";
                    break;
                case 7:
                    icon.spriteName = "BOSSH_4_1";
                    break;
                case 8:
                    icon.spriteName = "BOSSH_4_2";
                    break;
                case 9:
                    icon.spriteName = "BOSSH_4_3";
                    break;
                case 10:
                    icon.spriteName = "BOSSH_2_1";
                    break;
                case 11:
                    icon.spriteName = "BOSSH_2_2";
                    break;
                case 12:
                    icon.spriteName = "BOSSH_2_3";
                    break;
            }
            MonsterInfo info = MonsterManager.Instance.MonsterList.Find(m => m.ID == bossinfo.BOSSID).GetCopy();
            nameLabel.text = info.Name;
            // The percentage keeps two decimals by truncation. For example, 2500 of 10000 HP gives
            // 0.25 × 10000 = 2500, then 25, shown through the format string.
            int mBossProgress = (int)(((float)bossd.HPRemain / (float)bossd.totalHP) * 10000);
            HPLabel.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_138", ((float)mBossProgress / 100f).ToString());
            HPbar.fillAmount = (float)bossd.HPRemain / (float)bossd.totalHP;
        }
    }
}   
