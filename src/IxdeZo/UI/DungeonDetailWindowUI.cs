// First-commit code opens this window (DungeonWindow's btn_enter and ItemFromDetailPopupUI, "DungeonId") and no file held
// it: the dungeon's next level to fight (DungeonPassList), its boss and clear rewards, and the rushes left today;
// btn_challenge starts the dungeon boss fight the stage code holds, btn_rush replays the last cleared level at once
// (DungeonManager.OnDungeonRush) or, with no rush left, offers to buy one.
using System.Collections;
using System.Collections.Generic;
using FensaVel.UI;
using IxdeZo.Data;
using IxdeZo.Stage;
using UnityEngine;

namespace IxdeZo.UI
{
    public class DungeonDetailWindowUI : MMUIBaseWindow
    {
        UILabel label_name;
        UILabel label_level;
        UILabel label_boss;
        UILabel label_exp;
        UILabel label_gold;
        UILabel label_rushLeft;
        GameObject btn_challenge;
        GameObject btn_rush;
        GameObject btn_close;

        List<DungeonInfo> levels;

        public override void LoadContent()
        {
            base.LoadContent();
            label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
            label_level = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_level");
            label_boss = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_boss");
            label_exp = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_exp");
            label_gold = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_gold");
            label_rushLeft = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_rushLeft");
            btn_challenge = MMUIHelper.FindDeepChild(gameObject, "btn_challenge").gameObject;
            btn_rush = MMUIHelper.FindDeepChild(gameObject, "btn_rush").gameObject;
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_challenge).onClick = (GameObject button) =>
            {
                if (!StageShell.Instance.GetChallengeAvailable())
                {
                    return;
                }
                Singleton<DungeonManager>.Instance.CurSelect = NextLevel();
                StageShell.Instance.StartDungeonBossFight();
                MMUIManager.Instance.CloseWindow("DungeonDetailWindow");
                MMUIManager.Instance.CloseWindow("DungeonWindow");
                MMUIManager.Instance.OpenWindow("FightWindow");
            };
            UIEventListener.Get(btn_rush).onClick = (GameObject button) =>
            {
                if ((int)Singleton<DailyDataManager>.Instance.LeftDungeonStageRushTime <= 0)
                {
                    Singleton<DailyDataManager>.Instance.PurchaseTimes(PurchaseTimesType.Dungeon);
                    return;
                }
                Singleton<DungeonManager>.Instance.CurSelect = levels[User.Me.CurHero.DungeonPassList[levels[0].DungeonId] - 2];
                Singleton<DungeonManager>.Instance.OnDungeonRush();
                RefreshUI();
            };
            UIEventListener.Get(btn_close).onClick = (GameObject button) =>
            {
                MMUIManager.Instance.CloseWindow("DungeonDetailWindow");
            };
        }

        public override void InitEventListener()
        {
            base.InitEventListener();
            Singleton<MessageManager>.Instance.AddListener(DataEventHandler, "Data");
        }

        public override void RemoveEventListener()
        {
            base.RemoveEventListener();
            Singleton<MessageManager>.Instance.RemoveListener(DataEventHandler, "Data");
        }

        /// <summary>
        /// A bought rush shows in the rushes left at once.
        /// </summary>
        void DataEventHandler(string keyName, Hashtable hash)
        {
            if (keyName == "purchaseTimeSuccess")
            {
                RefreshUI();
            }
        }

        /// <summary>
        /// "DungeonId" is the dungeon to show.
        /// </summary>
        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            levels = Singleton<DungeonManager>.Instance.AllDungeonList[(int)hash["DungeonId"]];
            RefreshUI();
        }

        public override void RefreshUI()
        {
            DungeonInfo level = NextLevel();
            MonsterInfo boss = level.GetDungeonBoss();
            label_name.text = level.LocalName;
            label_level.text = MMUIHelper.BuildString(level.LevelId, "/", levels.Count);
            label_boss.text = MMUIHelper.BuildString(boss.Name, " Lv", level.BossLevel);
            label_exp.text = level.ClearExp.ToString();
            label_gold.text = level.ClearGold.ToString();
            label_rushLeft.text = ((int)Singleton<DailyDataManager>.Instance.LeftDungeonStageRushTime).ToString();
            btn_rush.SetActive(User.Me.CurHero.DungeonPassList[level.DungeonId] > 1);
        }

        /// <summary>
        /// The level the hero fights next: the one DungeonPassList names, or the last once all are cleared.
        /// </summary>
        DungeonInfo NextLevel()
        {
            int next = User.Me.CurHero.DungeonPassList[levels[0].DungeonId];
            return levels.Find(l => l.LevelId == next) ?? levels[levels.Count - 1];
        }
    }
}
