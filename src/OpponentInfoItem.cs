/*
 * Arena opponent card built on PlayerInfoItem. It also finds a challenge button, a rank label and
 * an optional NPC sprite. The challenge button starts a PvP match against whatever hero info was
 * last set on the card.
 */
using UnityEngine;

using IxdeZo;
using IxdeZo.Data;
using IxdeZo.UI;
using FensaVel.UI;

public class OpponentInfoItem : PlayerInfoItem
{
    GameObject btn_challenge;

    UILabel label_rank;

    Transform sprite_npc;

    public OpponentInfoItem()
    {
    }

    protected override void Awake()
    {
        base.Awake();
        UIEventListener.Get(btn_challenge).onClick = go =>
        {
            Singleton<PvpManager>.Instance.StartPvp(thisHeroInfo);
        };
    }


    protected override void LoadContent()
    {
        base.LoadContent();
        btn_challenge = MMUIHelper.FindDeepChild(gameObject, "btn_challenge").gameObject;
        label_rank = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_rank");
        sprite_npc = MMUIHelper.FindDeepChild(gameObject, "sprite_npc");
    }

    public override void RefreshUI()
    {
        base.RefreshUI();

        label_rank.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_237",thisHeroInfo.CurrentPvpRank.ToString());
        label_heroType.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_88", HeroUIUtil.GetHeroTypeDes(thisHeroInfo.HeroType,thisHeroInfo.TotalLevel));
        // sprite_npc may be missing from the prefab. When it exists, it shows for heroes whose
        // UUID is shorter than 7 characters.
        if (sprite_npc != null) {
            sprite_npc.gameObject.SetActive(thisHeroInfo.HeroUUID.Length < 7);
        }
    }
}
