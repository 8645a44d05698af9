// First-commit code opens this window (GuildDataManager once the player is in a guild; GuildDonateWindowUI and
// GuildBattleMainWindowUI return to it) and no file held it: the guild's badge, name, level and members, the guild
// boss bars (GuildBossBarUI), and the buttons to donate, to the guild battle map and to the world boss.
using System.Collections;
using System.Collections.Generic;
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    public class GuildMainWindowUI : MMUIBaseWindow
    {
        public GameObject bossBarPrefab;
        UISprite guildIcon;
        UILabel label_name;
        UILabel label_level;
        UILabel label_members;
        GameObject btn_donate;
        GameObject btn_battle;
        GameObject btn_worldBoss;
        GameObject btn_close;
        GameObject bossParent;
        List<GameObject> bossBars = new List<GameObject>();

        public override void LoadContent()
        {
            base.LoadContent();
            guildIcon = MMUIHelper.FindDeepChild<UISprite>(gameObject, "guildIcon");
            label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
            label_level = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_level");
            label_members = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_members");
            btn_donate = MMUIHelper.FindDeepChild(gameObject, "btn_donate").gameObject;
            btn_battle = MMUIHelper.FindDeepChild(gameObject, "btn_battle").gameObject;
            btn_worldBoss = MMUIHelper.FindDeepChild(gameObject, "btn_worldBoss").gameObject;
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            bossParent = MMUIHelper.FindDeepChild(gameObject, "bossParent").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            MessageManager.Instance.AddListener(EventHandler, "Data");
            UIEventListener.Get(btn_donate).onClick = (GameObject button) =>
            {
                MMUIManager.Instance.CloseWindow("GuildMainWindow");
                MMUIManager.Instance.OpenWindow("GuildDonateWindow");
            };
            UIEventListener.Get(btn_battle).onClick = (GameObject button) =>
            {
                GuildBattleManager.Instance.GetGuildBattleBasicData();
            };
            UIEventListener.Get(btn_worldBoss).onClick = (GameObject button) =>
            {
                WorldBossManager.Instance.OpenBaseWindow();
            };
            // As GuildCreateJoinWindow's back button, closing returns to the castle.
            UIEventListener.Get(btn_close).onClick = (GameObject button) =>
            {
                MMUIManager.Instance.CloseWindow("GuildMainWindow");
                MMUIManager.Instance.OpenWindow("CastleWindow");
            };
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            RefreshGuildUI();
        }

        public void EventHandler(string key, Hashtable hash)
        {
            if (gameObject.activeSelf && (key == "RefreshGuildData" || key == "RefreshGuildDonateData"))
            {
                RefreshGuildUI();
            }
            if (gameObject.activeSelf && key == "RefreshGuildBossData")
            {
                RefreshBossBars();
            }
        }

        /// <summary>
        /// Shows the guild of GuildDataManager: badge, name, level and one line per member (name, level, power).
        /// </summary>
        void RefreshGuildUI()
        {
            GuildStatusInfo status = GuildDataManager.Instance.MyCurrentGuildStatus;
            guildIcon.spriteName = "5.8_tb_" + status.BasicGuildData.GuildIconID;
            label_name.text = status.BasicGuildData.GuildName;
            label_level.text = "Lv" + status.BasicGuildData.GuildLevel;
            string members = "";
            foreach (GuildMemberInfo member in status.GuildMemberList)
            {
                members += (members == "" ? "" : "\n") + member.UserHeroName + " Lv" + member.CurLevel + " " + member.FightPower;
            }
            label_members.text = members;
            RefreshBossBars();
        }

        /// <summary>
        /// One GuildBossBarUI per boss of the guild's boss data.
        /// </summary>
        void RefreshBossBars()
        {
            foreach (GameObject bar in bossBars)
            {
                Destroy(bar);
            }
            bossBars.Clear();
            foreach (GuildBossSimpleData boss in GuildDataManager.Instance.MyCurrentGuildStatus.BossInfo.GuildBossDataList)
            {
                GameObject bar = (GameObject)Instantiate(bossBarPrefab);
                bar.transform.parent = bossParent.transform;
                bar.GetComponent<GuildBossBarUI>().InitBar(boss);
                bossBars.Add(bar);
            }
        }
    }
}
