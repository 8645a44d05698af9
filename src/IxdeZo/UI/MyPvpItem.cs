/*
 * Own-player PvP card built on PlayerInfoItem. LoadContent also finds a rank label, and RefreshUI,
 * after the base refresh, writes the localized PvP rank and overwrites the hero type text with
 * HeroUIUtil's description.
 */
using UnityEngine;

namespace IxdeZo.UI
{
    using Data;
    using FensaVel.UI;

    public class MyPvpItem : PlayerInfoItem
    {
        UILabel label_rank;

        public MyPvpItem() { }

        protected override void LoadContent()
        {
            base.LoadContent();
            label_rank = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_rank");
        }

        public override void RefreshUI()
        {
            base.RefreshUI();
            label_rank.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_237", thisHeroInfo.CurrentPvpRank.ToString());
            label_heroType.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_88", HeroUIUtil.GetHeroTypeDes(thisHeroInfo.HeroType, thisHeroInfo.TotalLevel));
        }
    }
}
