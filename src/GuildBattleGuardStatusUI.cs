/*
 * Drives one guard slot in a guild battle building view, showing either a guarding player's hero,
 * name and fight power or a vacant slot. Awake caches the child widgets by name and sends clicks
 * on the retreat button, the attack button and the slot itself to OnButtonClick. The owner then
 * calls Init for a guard or InitEmpty for a vacant slot. Both store the building in thisBuildInfo,
 * and OnButtonClick uses whether thisGuardInfo is null to tell the two kinds of slot apart. Which
 * buttons show depends on the battle state, the player's guild rank and the building ID.
 */
using IxdeZo;
using IxdeZo.Data;
using IxdeZo.Stage;
using IxdeZo.UI;
using IxdeZo.Utils;
using FensaVel.UI;
using UnityEngine;
using XLua;

[Hotfix]
[LuaCallCSharp]
public class GuildBattleGuardStatusUI : MonoBehaviour
{
    GameObject EmptyFlag;
    GameObject FullPart;
    UILabel FightPowerLabel;
    UILabel NameLabel;
    UISprite HeroIcon;
    UISprite HeadFrame;
    GameObject EmptyIns;
    GameObject RetreatBtn;
    GameObject AttackBtn;
    GameObject DefeatTag;

    public BuildingDetailInfo thisBuildInfo;

    /// <summary>
    /// Null after InitEmpty. OnButtonClick treats null as an empty slot and any other value as a
    /// guard to inspect, retreat or attack.
    /// </summary>
    public GuardPlayerInfo thisGuardInfo;

    void Awake()
    {
        EmptyFlag = MMUIHelper.FindDeepChild(gameObject, "empty").gameObject;
        FullPart = MMUIHelper.FindDeepChild(gameObject, "full").gameObject;
        FightPowerLabel = MMUIHelper.FindDeepChild(gameObject, "label1").gameObject.GetComponent<UILabel>();
        NameLabel = MMUIHelper.FindDeepChild(gameObject, "label2").gameObject.GetComponent<UILabel>();
        HeroIcon = MMUIHelper.FindDeepChild(gameObject, "HeroIcon").gameObject.GetComponent<UISprite>();
        HeadFrame = MMUIHelper.FindDeepChild(gameObject, "frame").gameObject.GetComponent<UISprite>();
        EmptyIns = MMUIHelper.FindDeepChild(gameObject, "emptyTag").gameObject;
        RetreatBtn = MMUIHelper.FindDeepChild(gameObject, "retreatBtn").gameObject;
        AttackBtn = MMUIHelper.FindDeepChild(gameObject, "attackBtn").gameObject;
        DefeatTag = MMUIHelper.FindDeepChild(gameObject, "defeatedTag").gameObject;
        UIEventListener.Get(RetreatBtn).onClick = OnButtonClick;
        UIEventListener.Get(AttackBtn).onClick = OnButtonClick;
        // All three click targets share one handler, which tells them apart by comparing the
        // sender with the cached objects.
        UIEventListener.Get(this.gameObject).onClick = OnButtonClick;
    }

    /// <summary>
    /// Fills the slot for an occupied guard. Every optional widget is hidden first, then the
    /// retreat or attack button is turned back on according to the battle state. info must not be
    /// null, because its members are read directly.
    /// </summary>
    public void Init(BuildingDetailInfo buildInfo, GuardPlayerInfo info)
    {
        // True for Leader, ViceLeader and President alike.
        bool isLeaderOrVice = (Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.MyAuthor == GuildAuthor.Leader || Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.MyAuthor == GuildAuthor.ViceLeader || Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.MyAuthor == GuildAuthor.President);
        this.thisBuildInfo = buildInfo;
        this.thisGuardInfo = info;
        this.EmptyFlag.SetActive(false);
        this.FullPart.SetActive(true);
        this.EmptyIns.SetActive(false);
        this.AttackBtn.SetActive(false);
        this.RetreatBtn.SetActive(false);
        this.DefeatTag.SetActive(false);
        this.NameLabel.text = info.UserHeroName;
        this.FightPowerLabel.text = info.FightPower.ToString();
        this.HeroIcon.spriteName = HeroUIUtil.GetHeroHeadIconName(info.HeroType);
        this.HeadFrame.spriteName = HeroUIUtil.GetHeadFrameSpriteName(info.FrameID);
        // During Preparing only these ranks see the retreat button. During Fighting the attack
        // button appears only for a building with an ID above 5 that CanBeAttack accepts, so
        // building 5 never shows it and building 6 may. Any other state leaves both buttons
        // hidden.
        if (Singleton<GuildBattleManager>.Instance.CurrentBattleState == BattleStateEnum.Preparing)
        {
            if (isLeaderOrVice)
            {
                this.RetreatBtn.SetActive(true);

            }
            else
            {
                this.RetreatBtn.SetActive(false);
            }
        }
        else if (Singleton<GuildBattleManager>.Instance.CurrentBattleState == BattleStateEnum.Fighting)
        {
            if (this.thisBuildInfo.BuildingID > 5)
            {
                if (Singleton<GuildBattleManager>.Instance.CanBeAttack(this.thisBuildInfo))
                {
                    this.AttackBtn.SetActive(true);
                }
            }
            else
            {
                this.AttackBtn.SetActive(false);
            }
        }
        // This runs after the state branch so that defeat wins. For example, in Fighting on
        // building 7, an attackable but defeated guard ends with the defeat tag shown and the
        // attack button hidden.
        if (info.IsDefeated == false)
        {
            this.DefeatTag.SetActive(false);
        }
        else
        {
            this.DefeatTag.SetActive(true);
            this.AttackBtn.SetActive(false);
        }
    }

    public void InitEmpty(BuildingDetailInfo buildInfo)
    {
        // Clearing the guard makes a later click on the slot take the empty-slot path in
        // OnButtonClick.
        this.thisGuardInfo = null;
        bool isLeaderOrVice = (Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.MyAuthor == GuildAuthor.Leader || Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.MyAuthor == GuildAuthor.ViceLeader || Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.MyAuthor == GuildAuthor.President);
        this.thisBuildInfo = buildInfo;
        this.FullPart.SetActive(false);
        this.AttackBtn.SetActive(false);
        this.RetreatBtn.SetActive(false);
        this.DefeatTag.SetActive(false);
        // Only an officer during Preparing on a building with an ID below 6 gets EmptyFlag. Every
        // other Preparing or Fighting case shows EmptyIns instead: an officer on building 3 sees
        // EmptyFlag, while on building 8 they see EmptyIns. In any other state neither marker is
        // set, so both keep what they showed last.
        if (Singleton<GuildBattleManager>.Instance.CurrentBattleState == BattleStateEnum.Preparing)
        {
            if (isLeaderOrVice)
            {
                if (this.thisBuildInfo.BuildingID < 6)
                {
                    this.EmptyIns.SetActive(false);
                    this.EmptyFlag.SetActive(true);

                }
                else
                {
                    this.EmptyIns.SetActive(true);
                    this.EmptyFlag.SetActive(false);
                }
            }
            else
            {
                this.EmptyIns.SetActive(true);
                this.EmptyFlag.SetActive(false);
            }
        }
        else if (Singleton<GuildBattleManager>.Instance.CurrentBattleState == BattleStateEnum.Fighting)
        {
            this.EmptyIns.SetActive(true);
            this.EmptyFlag.SetActive(false);

        }
    }

    public void OnButtonClick(GameObject btn)
    {
        bool isLeaderOrVice = (Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.MyAuthor == GuildAuthor.Leader || Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.MyAuthor == GuildAuthor.ViceLeader || Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.MyAuthor == GuildAuthor.President);
        if (btn == RetreatBtn)
        {
            if (!isLeaderOrVice)
            {
                return;
            }
            else
            {
                // The guard is taken out of the building's local list next to the RetreatGuard
                // request, which carries the building ID and hero UUID.
                this.thisBuildInfo.GuardInfoList.Remove(thisGuardInfo);
                Singleton<GuildBattleManager>.Instance.RetreatGuard(thisBuildInfo.BuildingID, thisGuardInfo.HeroUUID);

            }
        }
        else if (btn == AttackBtn)
        {
            if (Singleton<GuildBattleManager>.Instance.CurrentBattleState != BattleStateEnum.Fighting)
            {
                return;
            }
            else
            {
                // A guild battle that StageShell already has pending or running blocks a new
                // attack with a short message.
                if (IxdeZo.Utils.Singleton<StageShell>.Instance.m_PendingGuildBattle || IxdeZo.Utils.Singleton<StageShell>.Instance.m_FightingGuildBattle)
                {
                    MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_42"));
                    return;
                }
                else if (Singleton<GuildBattleManager>.Instance.MyAttackChanceRemain > 0)
                {
                    // An attack needs at least one chance left, and SetEnemyBuildBonus receives
                    // this building right after the attack request.
                    Singleton<GuildBattleManager>.Instance.AttackAGuard(thisGuardInfo.HeroUUID);
                    Singleton<GuildBattleManager>.Instance.SetEnemyBuildBonus(this.thisBuildInfo);
                }
                else
                {
                    MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_627"));
                }
            }
        }
        else if (btn == this.gameObject)
        {
            // On an empty slot, only officers get further, and only for a building ID of 5 or
            // below during Preparing, where the guild member list is requested. On an occupied
            // slot, the guard player's details are requested by hero UUID.
            if (thisGuardInfo == null)
            {
                if (!isLeaderOrVice)
                {
                    MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_CS_TEXT_JG_43"));
                    return;
                }
                else if (this.thisBuildInfo.BuildingID > 5)
                {
                    return;
                }
                else
                {
                    if (Singleton<GuildBattleManager>.Instance.CurrentBattleState == BattleStateEnum.Preparing)
                    {
                        Singleton<GuildDataManager>.Instance.GetGuildMemberList();
                    }
                    else
                    {
                        return;
                    }
                }
            }
            else
            {
                Singleton<GuildBattleManager>.Instance.GetPlayerDetailInfo(thisGuardInfo.HeroUUID);
            }

        }
    }
}
