/*
 * Shows the player's guild level, experience, guild gold, remaining donation chances and donation
 * log, and lets the player donate at one of three tiers. Each tier's cost and rewards come from
 * the guild settings list, read once in OnInitialize from the "Donate1" to "Donate3" entries. A
 * donate click checks the player's own currency, stores that tier's settings on GuildDataManager
 * and asks it to donate. The screen is redrawn from the manager's data on every open and whenever
 * a "RefreshGuildDonateData" or "RefreshGuildData" message arrives while the window is active.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using FensaVel.UI;
using IxdeZo.Data;
using FensaVel;

namespace IxdeZo.UI
{
    public class GuildDonateWindowUI : MMUIBaseWindow
    {
        //<ui_codegen_var name="guildIcon" type="UISprite" members="UseOnlyPath=true"/>
        private UISprite guildIcon;
        //<ui_codegen_var name="fillbar" type="UISprite" members="UseOnlyPath=true"/>
        private UISprite expLine;
        //<ui_codegen_var name="guildLevel" type="UILabel" members="UseOnlyPath=true"/>
        private UILabel guildLevel;
        //<ui_codegen_var name="explabel" type="UILabel" members="UseOnlyPath=true"/>
        private UILabel exp;
        //<ui_codegen_var name="chanceLabel" type="UILabel" members="UseOnlyPath=true"/>
        private UILabel chanceLabel;
        //<ui_codegen_var name="btn_help" type="GameObject" members="UseOnlyPath=false"/>
        private GameObject btn_help;
        //<ui_codegen_var name="info1" type="GameObject" members="UseOnlyPath=true"/>
        private GameObject info1;
        //<ui_codegen_var name="info2" type="GameObject" members="UseOnlyPath=true"/>
        private GameObject info2;
        //<ui_codegen_var name="info3" type="GameObject" members="UseOnlyPath=true"/>
        private GameObject info3;

        //<ui_codegen_var name="btn_donate1" type="GameObject" />
        private GameObject btn_donate1;
        //<ui_codegen_var name="btn_donate2" type="GameObject" />
        private GameObject btn_donate2;
        //<ui_codegen_var name="btn_donate3" type="GameObject" />
        private GameObject btn_donate3;
        //<ui_codegen_var name="btn_back" type="GameObject" />
        private GameObject btn_back;
        //<ui_codegen_var name="btn_curGuildGold" type="UILabel" members="UseOnlyPath=true" path="goldLabel"/>
        private UILabel curGold;

        /// <summary>
        /// Settings for tiers 1 to 3, filled once in OnInitialize. A tier whose entry is missing
        /// from the settings list stays null.
        /// </summary>
        GuildCommonSettingObscured donate1Info;
        GuildCommonSettingObscured donate2Info;
        GuildCommonSettingObscured donate3Info;

        //<ui_codegen_var name="itemParent" type="GameObject" members="UseOnlyPath=true"/>
        private GameObject itemParent;

        /// <summary>
        /// Prefab cloned once per donation log entry under itemParent.
        /// </summary>
        public GameObject DonateLogItem;        

        /// <summary>
        /// Tracks the cloned log rows; RefreshDonateScoll clears it at the same time as it destroys
        /// itemParent's children.
        /// </summary>
        private List<GameObject> DonateLogList = new List<GameObject>();

        public override void OnInitialize()
        {
            base.OnInitialize();
            // Pairs with the RemoveListener call in OnDestroy, which uses the same handler and
            // type.
            Register("Data");
            
            // Relies on LoadContent having already found these buttons.
            UIEventListener.Get(btn_help).onClick = OnHelpButtonClick;
            UIEventListener.Get(btn_back).onClick = OnBackButtonClick;

            UIEventListener.Get(btn_donate1).onClick = OnDonate1Click;
            UIEventListener.Get(btn_donate2).onClick = OnDonate2Click;
            UIEventListener.Get(btn_donate3).onClick = OnDonate3Click;

            // Each key is matched separately, and a later duplicate entry replaces an earlier one;
            // entries with other names are ignored. The settings are read only here, so later
            // changes to the list do not reach this window.
            foreach (var item in MonoSingleton<LocalData>.Instance.GuildCommonSettingList)
            {
                if (item.ValueDescribe == "Donate1")
                {
                    donate1Info = new GuildCommonSettingObscured(item);
                }
                else if(item.ValueDescribe == "Donate2")
                {
                    donate2Info = new GuildCommonSettingObscured(item);
                }
                else if (item.ValueDescribe == "Donate3")
                {
                    donate3Info = new GuildCommonSettingObscured(item);
                }
            }
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // Redrawing on every open makes up for refresh messages that were ignored while the
            // window was hidden.
            RefreshDonateUI();
        }

        public override void OnDestroy()
        {
            Singleton<MessageManager>.Instance.RemoveListener(EventHandler, "Data");
            base.OnDestroy();
        }

        public override void LoadContent()
        {
            guildIcon = MMUIHelper.FindDeepChild(gameObject, "guildIcon").gameObject.GetComponent<UISprite>();
            expLine = MMUIHelper.FindDeepChild(gameObject, "fillbar").gameObject.GetComponent<UISprite>();
            guildLevel = MMUIHelper.FindDeepChild(gameObject, "guildLevel").gameObject.GetComponent<UILabel>();
            exp = MMUIHelper.FindDeepChild(gameObject, "explabel").gameObject.GetComponent<UILabel>();
            chanceLabel = MMUIHelper.FindDeepChild(gameObject, "chanceLabel").gameObject.GetComponent<UILabel>();
            btn_help = MMUIHelper.FindDeepChild(gameObject, "btn_help").gameObject;
            info1 = MMUIHelper.FindDeepChild(gameObject, "info1").gameObject;
            info2 = MMUIHelper.FindDeepChild(gameObject, "info2").gameObject;
            info3 = MMUIHelper.FindDeepChild(gameObject, "info3").gameObject;

            btn_donate1 = MMUIHelper.FindDeepChild(gameObject, "btn_donate1").gameObject;
            btn_donate2 = MMUIHelper.FindDeepChild(gameObject, "btn_donate2").gameObject;
            btn_donate3 = MMUIHelper.FindDeepChild(gameObject, "btn_donate3").gameObject;

            itemParent = MMUIHelper.FindDeepChild(gameObject, "itemParent").gameObject;

            btn_back = MMUIHelper.FindDeepChild(gameObject, "btn_back").gameObject;
            // The gold label is the "goldLabel" child of "btn_curGuildGold", so the prefab has to
            // keep that nesting.
            curGold = MMUIHelper.FindDeepChild(gameObject, "btn_curGuildGold").FindChild("goldLabel").gameObject.GetComponent<UILabel>();
        }
        
        public void Register(string type)
        {
            Singleton<MessageManager>.Instance.AddListener(EventHandler, type);
        }

        public void Obsolete()
        {
        }

        public void EventHandler(string key, Hashtable hash)
        {
            if (gameObject.activeSelf)
            {
                // Both refresh keys lead to the same full redraw.
                if (key == "RefreshGuildDonateData")
                {
                    RefreshDonateUI();
                }
                else if (key == "RefreshGuildData")
                {
                    RefreshDonateUI();
                }

                // "GuildGold" only rewrites the gold label from the message's "newValue", without
                // a full redraw.
                if(key == "GuildGold")
                {
                    curGold.text = hash["newValue"].ToString();
                }
            }
        }

        void OnHelpButtonClick(GameObject button)
        {
            MessageHelper.ShowNormalText(LocalizationHelper.FormatString("LOCAL_TEXT_CS_597"), LocalizationHelper.FormatString("LOCAL_TEXT_CS_598"));
        }

        void OnDonate1Click(GameObject button)
        {
            // Tier 1 costs the player's gold. The rewards are truncated when passed to
            // GuildDonate, so 12.7 becomes 12.
            float goldCost = (float)donate1Info.CostValue;
            float goldGet = (float)donate1Info.GetValue1;
            float expGet = (float)donate1Info.GetValue2;

            // The manager is only called when the player's gold is at least goldCost.
            if ((float)User.Me.CurHero.Gold < goldCost)
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_599"));
                return;
            }


            // Set before the GuildDonate call, so the chosen tier's settings are already in place
            // when that call runs.
            Singleton<GuildDataManager>.Instance.donatingInfo = donate1Info;

            Singleton<GuildDataManager>.Instance.GuildDonate(1, (int)goldGet, (int)expGet);
        }

        void OnDonate2Click(GameObject button)
        {
            // Tiers 2 and 3 cost diamonds instead of gold, and the diamond count is truncated to
            // an int before the comparison.
            float diamondCost = (float)donate2Info.CostValue;
            float goldGet = (float)donate2Info.GetValue1;
            float expGet = (float)donate2Info.GetValue2;

            if ((int)User.Me.CurHero.Diamond < diamondCost)
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_600"));
                return;
            }
            
            Singleton<GuildDataManager>.Instance.donatingInfo = donate2Info;
                        
            // The first argument is the tier number, 1 to 3, matching the DonateLevel values that
            // RefreshDonateScoll turns into log text.
            Singleton<GuildDataManager>.Instance.GuildDonate(2, (int)goldGet, (int)expGet);           
        }

        void OnDonate3Click(GameObject button)
        {
            float diamondCost = (float)donate3Info.CostValue;
            float goldGet = (float)donate3Info.GetValue1;
            float expGet = (float)donate3Info.GetValue2;

            if ((int)User.Me.CurHero.Diamond < diamondCost)
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_600"));
                return;
            }

            Singleton<GuildDataManager>.Instance.donatingInfo = donate3Info;
            

            Singleton<GuildDataManager>.Instance.GuildDonate(3, (int)goldGet, (int)expGet);
        }

        void OnBackButtonClick(GameObject button)
        {
            // Goes back by closing this window and then opening the guild main window.
            Singleton<MMUIManager>.Instance.CloseWindow("GuildDonateWindow");
            Singleton<MMUIManager>.Instance.OpenWindow("GuildMainWindow");
        }

        public void RefreshDonateUI()
        {
            // Without a guild there is nothing to show, so the widgets keep whatever they
            // displayed last.
            if(!Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.IsInGuild)
                return;

            GuildStatusInfo info = Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus;
            // The sprite name is the prefix followed by the guild's badge ID, so ID 3 gives
            // "5.8_tb_3", the same names the create screen maps to IDs.
            guildIcon.spriteName = "5.8_tb_" + info.BasicGuildData.GuildIconID;
            guildLevel.text = "Lv" + info.BasicGuildData.GuildLevel;
            exp.text = info.CurrentGuildEXP + "/" + info.EXPNeeded;

            // Both values are truncated to int before a float division, so 30 of 120 experience
            // fills the bar to 0.25.
            expLine.fillAmount = (int)info.CurrentGuildEXP / (float)(int)info.EXPNeeded;

            btn_donate1.transform.FindChild("goldLabel").gameObject.GetComponent<UILabel>().text = donate1Info.CostValue.ToString();
            btn_donate2.transform.FindChild("goldLabel").gameObject.GetComponent<UILabel>().text = donate2Info.CostValue.ToString();
            btn_donate3.transform.FindChild("goldLabel").gameObject.GetComponent<UILabel>().text = donate3Info.CostValue.ToString();

            info1.transform.FindChild("goldLabel").gameObject.GetComponent<UILabel>().text = donate1Info.GetValue1.ToString();
            info1.transform.FindChild("expLabel").gameObject.GetComponent<UILabel>().text = donate1Info.GetValue2.ToString();

            info2.transform.FindChild("goldLabel").gameObject.GetComponent<UILabel>().text = donate2Info.GetValue1.ToString();
            info2.transform.FindChild("expLabel").gameObject.GetComponent<UILabel>().text = donate2Info.GetValue2.ToString();

            info3.transform.FindChild("goldLabel").gameObject.GetComponent<UILabel>().text = donate3Info.GetValue1.ToString();
            info3.transform.FindChild("expLabel").gameObject.GetComponent<UILabel>().text = donate3Info.GetValue2.ToString();

            // At max level, the experience text and bar are overwritten with "MAX" and a full bar.
            // Each tier's gold label is replaced with 1.5 times its base reward, truncated, so a
            // base of 25 shows 37.
            if (info.IsMaxLevel)
            {
                exp.text = "MAX";
                expLine.fillAmount = 1;

                info1.transform.FindChild("goldLabel").gameObject.GetComponent<UILabel>().text = ((int)(1.5 * (float)donate1Info.GetValue1)).ToString();

                info2.transform.FindChild("goldLabel").gameObject.GetComponent<UILabel>().text = ((int)(1.5 * (float)donate2Info.GetValue1)).ToString();

                info3.transform.FindChild("goldLabel").gameObject.GetComponent<UILabel>().text = ((int)(1.5 * (float)donate3Info.GetValue1)).ToString();
            }

            curGold.text = Singleton<GuildDataManager>.Instance.MyGuildGoldNumber.ToString();
            RefreshDonateScoll();
            // The remaining donation count is inserted into a localized template.
            chanceLabel.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_154", Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.DonateInfo.RemainChance.ToString());
        }

        public void RefreshDonateScoll()
        {           
            // Destroys every child of itemParent, not just the tracked rows, before rebuilding.
            MMUIHelper.DestroyAllChildren(itemParent.transform);
            DonateLogList.Clear();

            for (int i = 0; i < Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.DonateInfo.DonateLogDataList.Count; i++)
            {
                GameObject newBar = (GameObject)Instantiate(DonateLogItem);
                // Setting the parent keeps the world transform, hence the reset of scale and local
                // position right after.
                newBar.transform.parent = itemParent.transform;
                newBar.transform.localScale = new Vector3(1, 1, 1);
                // Log rows stack downwards 28 units apart, starting at y = 70.6: entry 0 sits at
                // 70.6, entry 1 at 42.6 and entry 2 at 14.6.
                newBar.transform.localPosition = new Vector3(-64f, (float)70.6 - 28f * i, 0);

                int level = Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.DonateInfo.DonateLogDataList[i].DonateLevel;
                string name = Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.DonateInfo.DonateLogDataList[i].Name;

                // Levels 1 to 3 each pick a localized sentence with the donor's name filled in.
                // Any other level leaves the row with the prefab's own label text.
                switch (level)                
                {            
                    
                    case 1:
                        newBar.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_155", name);
                        break;

                    case 2:
                        newBar.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_156", name);
                        break;

                    case 3:
                        newBar.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_157", name);
                        break;
                }
               
                DonateLogList.Add(newBar);
            }
        }
    }
}
