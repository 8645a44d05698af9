// First-commit code opens this window (the castle's guild button through GuildDataManager once the player is in a
// guild; GuildDonateWindowUI and GuildBattleMainWindowUI return to it) and no file held it: the guild's badge, name,
// level and members, the guild boss bars (GuildBossBarUI), the guild tasks of GuildTaskManager (finish, diamond
// refresh, auto refresh), the members' genius fragment requests (GeniusRequestItemUI), and the buttons to donate, to
// the guild battle map and to the world boss.
using System.Collections;
using System.Collections.Generic;
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// Listens on "Data" from OnInitialize to OnDestroy and redraws by key: the whole guild, only
    /// the boss bars, or only the tasks. Boss bars and request items are rebuilt from prefabs on
    /// each redraw.
    /// </summary>
    public class GuildMainWindowUI : MMUIBaseWindow
    {
        /// <summary>
        /// Assigned in the inspector. The boss bar prefab must carry GuildBossBarUI and the request
        /// prefab GeniusRequestItemUI.
        /// </summary>
        public GameObject bossBarPrefab;
        public GameObject requestItemPrefab;
        UISprite guildIcon;
        UILabel label_name;
        UILabel label_level;
        UILabel label_members;
        GameObject btn_donate;
        GameObject btn_battle;
        GameObject btn_worldBoss;
        GameObject btn_close;
        GameObject bossParent;
        GameObject requestParent;
        GameObject btn_refreshTask;
        GameObject btn_autoRefresh;
        UILabel label_refreshPrice;
        /// <summary>
        /// These lists keep the spawned rows so the next redraw can destroy them first. Without
        /// them, rows would pile up.
        /// </summary>
        List<GameObject> bossBars = new List<GameObject>();
        List<GameObject> requestItems = new List<GameObject>();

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
            requestParent = MMUIHelper.FindDeepChild(gameObject, "requestParent").gameObject;
            btn_refreshTask = MMUIHelper.FindDeepChild(gameObject, "btn_refreshTask").gameObject;
            btn_autoRefresh = MMUIHelper.FindDeepChild(gameObject, "btn_autoRefresh").gameObject;
            label_refreshPrice = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_refreshPrice");
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            // Bound once here and removed in OnDestroy, so a reopened window does not add a second
            // listener.
            MessageManager.Instance.AddListener(EventHandler, "Data");
            UIEventListener.Get(btn_donate).onClick = (GameObject button) =>
            {
                // The donate window replaces this one and does not open over it.
                MMUIManager.Instance.CloseWindow("GuildMainWindow");
                MMUIManager.Instance.OpenWindow("GuildDonateWindow");
            };
            UIEventListener.Get(btn_battle).onClick = (GameObject button) =>
            {
                // This only asks for the battle data. No window is opened here.
                GuildBattleManager.Instance.GetGuildBattleBasicData();
            };
            UIEventListener.Get(btn_worldBoss).onClick = (GameObject button) =>
            {
                WorldBossManager.Instance.OpenBaseWindow();
            };
            // Binds the finish buttons of the children task1 to task3.
            for (int i = 1; i <= 3; i++)
            {
                // A for-loop shares one variable, so each lambda gets its own copy. Without it,
                // all three buttons would read slot 4 once the loop ends.
                int slot = i;
                UIEventListener.Get(MMUIHelper.FindDeepChild(gameObject, "task" + slot).Find("btn_finish").gameObject).onClick = (GameObject button) =>
                {
                    // The task is looked up by slot at click time. If the dictionary has no entry
                    // for that slot, its indexer throws.
                    GuildTaskManager.Instance.FinishTask(GuildTaskManager.Instance.CurrentGuildTaskDic[slot]);
                };
            }
            UIEventListener.Get(btn_refreshTask).onClick = (GameObject button) =>
            {
                // The tasks are redrawn on "RefreshGuildTask" or "AutoRefreshGuildTask"; nothing
                // here redraws them straight away.
                GuildTaskManager.Instance.RefreshAllTask();
            };
            UIEventListener.Get(btn_autoRefresh).onClick = (GameObject button) =>
            {
                GuildTaskManager.Instance.AutoRefreshTask();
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
            // Every open redraws everything, so changes made while the window was hidden show up.
            RefreshGuildUI();
        }

        public override void OnDestroy()
        {
            MessageManager.Instance.RemoveListener(EventHandler, "Data");
            base.OnDestroy();
        }

        public void EventHandler(string key, Hashtable hash)
        {
            // Messages are ignored while the window is inactive. That is harmless, because
            // OnWindowOpen redraws it all anyway.
            if (gameObject.activeSelf && (key == "RefreshGuildData" || key == "RefreshGuildDonateData"))
            {
                RefreshGuildUI();
            }
            if (gameObject.activeSelf && key == "RefreshGuildBossData")
            {
                RefreshBossBars();
            }
            if (gameObject.activeSelf && (key == "ReceiveGuildTask" || key == "RefreshGuildTask" || key == "AutoRefreshGuildTask"))
            {
                RefreshTasks();
            }
        }

        /// <summary>
        /// Shows the guild of GuildDataManager: badge, name, level and one line per member (name, level, power).
        /// </summary>
        void RefreshGuildUI()
        {
            // Expects the player to be in a guild, because every line below reads this status.
            GuildStatusInfo status = GuildDataManager.Instance.MyCurrentGuildStatus;
            guildIcon.spriteName = "5.8_tb_" + status.BasicGuildData.GuildIconID;
            label_name.text = status.BasicGuildData.GuildName;
            label_level.text = "Lv" + status.BasicGuildData.GuildLevel;
            // Only the first member gets no leading newline. Two members read "A Lv10 500\nB Lv8
            // 320".
            string members = "";
            foreach (GuildMemberInfo member in status.GuildMemberList)
            {
                members += (members == "" ? "" : "\n") + member.UserHeroName + " Lv" + member.CurLevel + " " + member.FightPower;
            }
            label_members.text = members;
            // A full redraw also covers the boss bars and tasks, so guild and donate messages
            // update all of them.
            RefreshBossBars();
            RefreshTasks();
            // Unity's Destroy takes effect at the end of the frame. The old items are dropped from
            // the list now, and the new ones are added beside them.
            foreach (GameObject item in requestItems)
            {
                Destroy(item);
            }
            requestItems.Clear();
            foreach (GeniusGiftRequestData request in GuildDataManager.Instance.GeniusRequestList)
            {
                GameObject item = (GameObject)Instantiate(requestItemPrefab);
                item.transform.parent = requestParent.transform;
                item.GetComponent<GeniusRequestItemUI>().InitItem(request);
                requestItems.Add(item);
            }
        }

        /// <summary>
        /// The three guild tasks (name, level, progress; btn_finish while one is completed and not yet received) and the
        /// price of the next refresh.
        /// </summary>
        void RefreshTasks()
        {
            // GuildTaskManager.RefreshData is called before CurrentGuildTaskDic is read.
            GuildTaskManager.Instance.RefreshData();
            foreach (KeyValuePair<int, GuildTaskInfo> pair in GuildTaskManager.Instance.CurrentGuildTaskDic)
            {
                // Each dictionary key must match a child named task1 to task3, the same names
                // OnInitialize binds.
                Transform slot = MMUIHelper.FindDeepChild(gameObject, "task" + pair.Key);
                GuildTaskInfo task = pair.Value;
                // Values are cast to int and so truncated: 7.9 of 10 reads "7/10".
                slot.Find("label_task").GetComponent<UILabel>().text = task.LocalName + " Lv" + task.Level + " " + (int)task.CurrentValue + "/" + (int)task.TargetValue;
                // The button shows only in the Complete state, so a task that is still running or
                // already received hides it.
                slot.Find("btn_finish").gameObject.SetActive(task.ThisTaskCompleteType == TaskCompleteType.Complete);
            }
            label_refreshPrice.text = GuildTaskManager.Instance.GuildRefreshPrice.ToString();
        }

        /// <summary>
        /// One GuildBossBarUI per boss of the guild's boss data.
        /// </summary>
        void RefreshBossBars()
        {
            // The same destroy-and-rebuild step as the request items, one bar per entry of
            // GuildBossDataList.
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
