/*
 * Draws one building on the guild battle map and opens its detail popup when it is clicked. Awake
 * caches the child widgets and hooks the click, so SetBuildingUI relies on Awake having run first.
 * SetBuildingUI chooses the sprite and which bars show from three inputs: the battle state in
 * GuildBattleManager, whether the player is enlisted, and the building's guard list. It also
 * stores the info, which OnBuildClick later passes to the popup. The button's normalSprite is
 * always set together with the sprite name, so the button shows the same image when it returns to
 * its normal state.
 */
using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;
using XLua;

namespace IxdeZo.UI
{
    [Hotfix]
    [LuaCallCSharp(GenFlag.No)]
    public class GuildBattleBuildingUI : MonoBehaviour
    {
        /// <summary>
        /// Last info given to SetBuildingUI; the click handler sends this to the detail popup.
        /// </summary>
        public BuildingDetailInfo thisBuildInfo;
        private UISprite buildIcon;
        private GameObject bonusBar;
        private GameObject guardBar;
        private UILabel bonusLabel;
        private UILabel guardLabel;

        private void Awake()
        {
            LoadContent();
            // The click is hooked on the building object itself, so the whole sprite acts as the
            // button.
            UIEventListener.Get(this.gameObject).onClick = OnBuildClick;
        }

        private void LoadContent()
        {
            buildIcon = this.gameObject.GetComponent<UISprite>();
            bonusBar = MMUIHelper.FindDeepChild(this.gameObject, "bonusBar").gameObject;
            guardBar = MMUIHelper.FindDeepChild(this.gameObject, "guardBar").gameObject;
            bonusLabel = MMUIHelper.FindDeepChild(this.gameObject, "bLabel").gameObject.GetComponent<UILabel>();
            guardLabel = MMUIHelper.FindDeepChild(this.gameObject, "gLabel").gameObject.GetComponent<UILabel>();
        }

        public void SetBuildingUI(BuildingDetailInfo info)
        {
            thisBuildInfo = info;
            var currentState = GuildBattleManager.Instance.CurrentBattleState;
            // Only the preparing and fighting states can show bars. Every other state falls to the
            // final else, which shows the plain sprite with both bars hidden.
            if (currentState == BattleStateEnum.Preparing || currentState == BattleStateEnum.Fighting)
            {
                // Players who are not enlisted see the plain sprite with no bonus or guard bar,
                // whatever the building's state.
                if (GuildBattleManager.Instance.IsEnlisted == false)
                {
                    buildIcon.spriteName = GuildBattleUIUtil.GetCommonSpriteName(info);
                    this.gameObject.GetComponent<UIButton>().normalSprite = GuildBattleUIUtil.GetCommonSpriteName(info);
                    bonusBar.SetActive(false);
                    guardBar.SetActive(false);
                }
                else
                {
                    // Attackable buildings, and every building while preparing, show the live
                    // guard count. A building that cannot be attacked during fighting goes to the
                    // else branch.
                    if (GuildBattleManager.Instance.CanBeAttack(info) || currentState == BattleStateEnum.Preparing)
                    {
                        // Counts only guards not marked defeated, over a fixed total of 3. For
                        // example, three guards with one defeated shows "2/3".
                        int Guardcount = 0;
                        foreach (var g in info.GuardInfoList)
                        {
                            if (g.IsDefeated == false)
                            {
                                Guardcount++;
                            }
                        }
                        buildIcon.spriteName = GuildBattleUIUtil.GetCommonSpriteName(info);
                        this.gameObject.GetComponent<UIButton>().normalSprite = GuildBattleUIUtil.GetCommonSpriteName(info);
                        bonusBar.SetActive(true);
                        bonusLabel.text = GuildBattleUIUtil.GetBonusString(info);
                        guardBar.SetActive(true);
                        guardLabel.text = Guardcount + "/3";
                        // With no undefeated guards left, preparing keeps the intact look and
                        // shows "0/3". Fighting switches to the destroyed sprite and hides both
                        // bars.
                        if (Guardcount == 0)
                        {
                            if (currentState == BattleStateEnum.Preparing)
                            {
                                buildIcon.spriteName = GuildBattleUIUtil.GetCommonSpriteName(info);
                                this.gameObject.GetComponent<UIButton>().normalSprite = GuildBattleUIUtil.GetCommonSpriteName(info);
                                guardLabel.text = Guardcount + "/3";
                            }
                            else
                            {
                                buildIcon.spriteName = GuildBattleUIUtil.GetDestroyedSpriteName(info);
                                this.gameObject.GetComponent<UIButton>().normalSprite = GuildBattleUIUtil.GetDestroyedSpriteName(info);
                                bonusBar.SetActive(false);
                                guardBar.SetActive(false);
                            }
                        }
                    }
                    else
                    {
                        buildIcon.spriteName = GuildBattleUIUtil.GetCommonSpriteName(info);
                        this.gameObject.GetComponent<UIButton>().normalSprite = GuildBattleUIUtil.GetCommonSpriteName(info);
                        bonusBar.SetActive(true);
                        bonusLabel.text = GuildBattleUIUtil.GetBonusString(info);
                        // A building that cannot be attacked shows its bonus but hides the guard
                        // count.
                        guardBar.SetActive(false);

                        // Here "destroyed" means the guard list is empty, not that every guard is
                        // defeated. A building whose guards are all defeated but still listed
                        // keeps the common sprite.
                        if (info.GuardInfoList.Count == 0)
                        {
                            buildIcon.spriteName = GuildBattleUIUtil.GetDestroyedSpriteName(info);
                            this.gameObject.GetComponent<UIButton>().normalSprite = GuildBattleUIUtil.GetDestroyedSpriteName(info);
                            bonusBar.SetActive(false);
                        }
                    }
                }
            }
            else
            {
                buildIcon.spriteName = GuildBattleUIUtil.GetCommonSpriteName(info);
                this.gameObject.GetComponent<UIButton>().normalSprite = GuildBattleUIUtil.GetCommonSpriteName(info);
                bonusBar.SetActive(false);
                guardBar.SetActive(false);
            }
        }

        /// <summary>
        /// Fighting opens the popup for any building. Preparing opens it only for BuildingID below
        /// 6: ID 5 opens, ID 6 does nothing. Other states ignore the click.
        /// </summary>
        private void OnBuildClick(GameObject btn)
        {
            IxdeZo.Data.BattleStateEnum _state = GuildBattleManager.Instance.CurrentBattleState;
            if (_state == IxdeZo.Data.BattleStateEnum.Fighting)
            {
                // The popup receives the stored info under the key "buildInfo".
                MMUIManager.Instance.OpenWindow("GuildBattleBuildDetailPopup",
                    MMUIHelper.Hash("buildInfo",thisBuildInfo));
            }
            else if (_state == IxdeZo.Data.BattleStateEnum.Preparing)
            {
                if (thisBuildInfo.BuildingID < 6)
                {
                    MMUIManager.Instance.OpenWindow("GuildBattleBuildDetailPopup",
                        MMUIHelper.Hash("buildInfo",thisBuildInfo));
                    return;
                }
            }
        }
    }
}
