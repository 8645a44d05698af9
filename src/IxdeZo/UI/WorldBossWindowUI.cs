// First-commit code opens this window (WorldBossManager, on the reply to "getWorldBossData", from the castle's
// btn_worldBoss) and no file held it: the world boss now, its HP, the player's damage, the damage ranking
// (WorldBossRankItemUI rows) and the button that challenges the boss.
using System.Collections;
using System.Collections.Generic;
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// Shows the world boss held by WorldBossManager: its name and level, remaining and total HP,
    /// the player's total damage, and one WorldBossRankItemUI row for each entry of
    /// AttenderRankList. LoadContent finds the labels and buttons. OnInitialize wires the buttons
    /// and subscribes EventHandler to MessageManager's "Data" channel, and OnDestroy removes that
    /// listener. The boss UI is rebuilt on every open and on each "RefreshWorldBossData" event
    /// while the window is active. The challenge button only asks the manager to start the fight.
    /// </summary>
    public class WorldBossWindowUI : MMUIBaseWindow
    {
        public GameObject rankItemPrefab;
        UILabel label_name;
        UILabel label_hp;
        UILabel label_damage;
        GameObject itemParent;
        GameObject btn_challenge;
        GameObject btn_close;
        List<GameObject> rankItems = new List<GameObject>();

        public override void LoadContent()
        {
            base.LoadContent();
            label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
            label_hp = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_hp");
            label_damage = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_damage");
            itemParent = MMUIHelper.FindDeepChild(gameObject, "itemParent").gameObject;
            btn_challenge = MMUIHelper.FindDeepChild(gameObject, "btn_challenge").gameObject;
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            MessageManager.Instance.AddListener(EventHandler, "Data");
            // Uses the buttons found in LoadContent, so LoadContent must have run before this.
            UIEventListener.Get(btn_challenge).onClick = (GameObject button) =>
            {
                WorldBossManager.Instance.StartWorldBossFight();
            };
            UIEventListener.Get(btn_close).onClick = (GameObject button) =>
            {
                MMUIManager.Instance.CloseWindow("WorldBossWindow");
            };
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            RefreshBossUI();
        }

        public override void OnDestroy()
        {
            MessageManager.Instance.RemoveListener(EventHandler, "Data");
            base.OnDestroy();
        }

        public void EventHandler(string key, Hashtable hash)
        {
            // activeSelf reads only this object's own flag. Events that arrive while it is off are
            // skipped, and OnWindowOpen redraws the window on the next open.
            if (gameObject.activeSelf && key == "RefreshWorldBossData")
            {
                RefreshBossUI();
            }
        }

        void RefreshBossUI()
        {
            WorldBossManager manager = WorldBossManager.Instance;
            MonsterInfo boss = manager.CurSelectWorldBoss.GetWorldBoss();
            // The level is cast to int before it is appended, e.g. a boss named Golem at level 30
            // reads "Golem Lv30".
            label_name.text = boss.Name + " Lv" + (int)boss.MonsterLevel;
            label_hp.text = manager.CurWorldBossData.HPRemain + "/" + manager.CurWorldBossData.totalHP;
            label_damage.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_141", manager.MyTotalDamage.ToString());
            // Old rows are destroyed and the list is emptied before new rows are made, so a
            // refresh never stacks a second set. Destroy takes effect at the end of the frame.
            foreach (GameObject item in rankItems)
            {
                Destroy(item);
            }
            rankItems.Clear();
            foreach (WorldAttenderInfo info in manager.AttenderRankList)
            {
                GameObject item = (GameObject)Instantiate(rankItemPrefab);
                item.transform.parent = itemParent.transform;
                item.GetComponent<WorldBossRankItemUI>().RefreshUI(info);
                rankItems.Add(item);
            }
        }
    }
}
