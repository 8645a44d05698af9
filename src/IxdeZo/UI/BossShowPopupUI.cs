// First-commit code opens this popup (FightWindowUI.OnStageStateEvent, as a boss fight begins) and no file held it: the
// enemy of the fight, by name and level.
using System.Collections;
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    public class BossShowPopupUI : MMUIBaseWindow
    {
        UILabel label_name;
        UILabel label_level;
        GameObject btn_close;

        public override void LoadContent()
        {
            base.LoadContent();
            label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
            label_level = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_level");
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_close).onClick = (GameObject button) =>
            {
                MMUIManager.Instance.CloseWindow("BossShowPopup");
            };
        }

        /// <summary>
        /// "Boss" is a monster (stage, guild, secret or world boss; null when no monster has the
        /// stage's boss ID), "isDungeon" marks the selected dungeon's boss, "pvpInfo" and
        /// "InvadePVPInfo" carry another player's hero.
        /// </summary>
        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            MonsterInfo boss = hash["Boss"] as MonsterInfo;
            if (hash.ContainsKey("isDungeon"))
            {
                boss = DungeonManager.Instance.CurSelect.GetDungeonBoss();
            }
            PvpHeroInfo hero = (hash["pvpInfo"] ?? hash["InvadePVPInfo"]) as PvpHeroInfo;
            label_name.text = string.Empty;
            label_level.text = string.Empty;
            if (boss != null)
            {
                label_name.text = boss.Name;
                label_level.text = "Lv" + (int)boss.MonsterLevel;
            }
            else if (hero != null)
            {
                label_name.text = hero.UserHeroName;
                label_level.text = "Lv" + (int)hero.CurLevel;
            }
        }
    }
}
