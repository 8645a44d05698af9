// First-commit code opens this window (CastleWindow btn_dungeon, ItemFromDetailPopupUI and JumpTo) and no file held it:
// DungeonManager's dungeons, each with its name and its progress (the levels cleared, from DungeonPassList) or the stage
// that unlocks it; an unlocked dungeon's btn_enter opens DungeonDetailWindow on it.
using System.Collections;
using System.Collections.Generic;
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    public class DungeonWindowUI : MMUIBaseWindow
    {
        GameObject grid;
        GameObject DungeonItem;
        GameObject btn_close;

        public override void LoadContent()
        {
            base.LoadContent();
            grid = MMUIHelper.FindDeepChild(gameObject, "grid").gameObject;
            DungeonItem = MMUIHelper.FindDeepChild(gameObject, "DungeonItem").gameObject;
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
        }

        /// <summary>
        /// Closing goes back to the castle, as the castle's other windows do.
        /// </summary>
        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_close).onClick = (GameObject button) =>
            {
                MMUIManager.Instance.OpenWindow("CastleWindow");
                MMUIManager.Instance.CloseWindow("DungeonWindow");
            };
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            RefreshUI();
        }

        /// <summary>
        /// One item per dungeon, named "dungeon_&lt;id&gt;". A dungeon opens once the hero's stage is beyond its unlock stage.
        /// </summary>
        public override void RefreshUI()
        {
            foreach (KeyValuePair<int, List<DungeonInfo>> pair in Singleton<DungeonManager>.Instance.AllDungeonList)
            {
                int dungeonId = pair.Key;
                Transform item = grid.transform.FindChild("dungeon_" + dungeonId);
                if (item == null)
                {
                    item = Object.Instantiate(DungeonItem).transform;
                    item.name = "dungeon_" + dungeonId;
                    item.parent = grid.transform;
                    item.gameObject.SetActive(true);
                    UIEventListener.Get(MMUIHelper.FindDeepChild(item, "btn_enter").gameObject).onClick = (GameObject button) =>
                    {
                        MMUIManager.Instance.OpenWindow("DungeonDetailWindow", MMUIHelper.Hash("DungeonId", dungeonId));
                    };
                }
                bool unlocked = Singleton<DungeonManager>.Instance.IsDungeonUnlocked(dungeonId);
                MMUIHelper.FindDeepChild<UILabel>(item, "label_name").text = pair.Value[0].LocalName;
                MMUIHelper.FindDeepChild<UILabel>(item, "label_progress").text = MMUIHelper.BuildString(
                    Mathf.Min(User.Me.CurHero.DungeonPassList[dungeonId] - 1, pair.Value.Count), "/", pair.Value.Count);
                MMUIHelper.FindDeepChild(item, "btn_enter").gameObject.SetActive(unlocked);
                GameObject lockObj = MMUIHelper.FindDeepChild(item, "lock").gameObject;
                lockObj.SetActive(!unlocked);
                MMUIHelper.FindDeepChild<UILabel>(lockObj, "label").text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_127", pair.Value[0].UnlockStageId + 1);
            }
            grid.GetComponent<UIGrid>().Reposition();
        }
    }
}
