/*
 * Arena page that shows the player's own PvP card beside three opponent cards, along with the rank
 * reward amounts. Awake finds the children by name. It wires the record button to ask PvpManager
 * for PvP records and the rule button to open the "pvprulePopup" window. RefreshUI builds a
 * PvpSimpleInfo for the current hero from User.Me and several manager singletons. It then hands
 * PvpManager's first three opponents to the OpponentInfoItem components and writes the diamond and
 * honour rewards.
 */
using UnityEngine;

namespace IxdeZo.UI
{
    using Data;
    using FensaVel.UI;

    public class ArenaPageUI : MonoBehaviour
    {
        GameObject Opponent1;
        GameObject Opponent2;
        GameObject Opponent3;
        GameObject MyInfo;

        GameObject btn_record;
        GameObject btn_rule;

        UILabel label_rewardHonour;
        UILabel label_rewardDiamond;

        void Awake()
        {
            LoadContent();
            UIEventListener.Get(btn_record).onClick = OpenRecordPage;
            UIEventListener.Get(btn_rule).onClick = (go) => {
                Singleton<MMUIManager>.Instance.OpenWindow("pvprulePopup");
            };
        }

        void LoadContent()
        {
            Opponent1 = MMUIHelper.FindDeepChild(gameObject, "playerInfoItem1").gameObject;
            Opponent2 = MMUIHelper.FindDeepChild(gameObject, "playerInfoItem2").gameObject;
            Opponent3 = MMUIHelper.FindDeepChild(gameObject, "playerInfoItem3").gameObject;
            MyInfo = MMUIHelper.FindDeepChild(gameObject, "myInfoItem").gameObject;
            btn_record = MMUIHelper.FindDeepChild(gameObject, "btn_record").gameObject;
            btn_rule = MMUIHelper.FindDeepChild(gameObject, "btn_rule").gameObject;
            label_rewardDiamond = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_rewardDiamond");
            label_rewardHonour = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_rewardHonour");
        }


        void Start()
        {

        }

        void Update()
        {

        }

        public void RefreshUI()
        {
            HeroInfo me = User.Me.CurHero;
            // The month-card user type is cast to int and lowered by one before it is passed, and
            // the last two arguments are fixed at zero.
            PvpSimpleInfo MyPvpInfo = new PvpSimpleInfo(me.HeroUUID,
                (int)User.Me.CurHero.TotalPower,
                me.UserHeroName,
                me.HeroType,
                (int)me.CurLevel,
                me.CurrentPvpRank,
                (int)Singleton<MonthCardManager>.Instance.CurrentUserType - 1,
                (int)Singleton<PrivilegeManager>.Instance.UserPrivilege,
                (int)Singleton<UpgradeManager>.Instance.currentLevel,
                0, 0);

            // OpponentList must hold at least three entries before this runs, because indexes 0, 1
            // and 2 are read directly.
            Opponent1.GetComponent<OpponentInfoItem>().SetHeroInfo(Singleton<PvpManager>.Instance.OpponentList[0],string.Empty);
            Opponent2.GetComponent<OpponentInfoItem>().SetHeroInfo(Singleton<PvpManager>.Instance.OpponentList[1],string.Empty);
            Opponent3.GetComponent<OpponentInfoItem>().SetHeroInfo(Singleton<PvpManager>.Instance.OpponentList[2],string.Empty);
            MyInfo.GetComponent<MyPvpItem>().SetHeroInfo(MyPvpInfo,string.Empty);

            label_rewardDiamond.text = Singleton<PvpManager>.Instance.RankRewardDiamond.ToString();
            label_rewardHonour.text = Singleton<PvpManager>.Instance.RankReawerdHonour.ToString();

        }


        /// <summary>
        /// This only asks PvpManager for the record; this method opens no window itself and ignores
        /// the button argument.
        /// </summary>
        public void OpenRecordPage(GameObject btn)
        {
            Singleton<PvpManager>.Instance.GetPvpRecord();
        }
    }
}
