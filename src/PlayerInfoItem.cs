// Base of the arena's player cards (the opponents and the player's own): the player shown with head, name plate and power.
using FensaVel.UI;
using IxdeZo;
using IxdeZo.Data;
using IxdeZo.UI;
using UnityEngine;

public class PlayerInfoItem : MonoBehaviour
{
    public PvpSimpleInfo thisHeroInfo;

    protected UISprite headIcon;
    protected UISprite headFrame;
    protected GameObject HeroName;
    protected UILabel label_power;
    protected UILabel label_heroType;

    protected virtual void Awake()
    {
        LoadContent();
    }

    protected virtual void LoadContent()
    {
        headIcon = MMUIHelper.FindDeepChild<UISprite>(gameObject, "headIcon");
        headFrame = MMUIHelper.FindDeepChild<UISprite>(gameObject, "headFrame");
        HeroName = MMUIHelper.FindDeepChild(gameObject, "HeroName").gameObject;
        label_power = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_power");
        label_heroType = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_heroType");
    }

    /// <summary>
    /// Shows the player; the card's title replaces the name when one is given.
    /// </summary>
    public void SetHeroInfo(PvpSimpleInfo info, string title)
    {
        thisHeroInfo = info;
        RefreshUI();
        if (!string.IsNullOrEmpty(title))
        {
            HeroName.GetComponent<HeroNameUI>().RefreshName(title, thisHeroInfo.RebornLevel, thisHeroInfo.CardType, (int)thisHeroInfo.CurLevel);
        }
    }

    public virtual void RefreshUI()
    {
        headIcon.spriteName = HeroUIUtil.GetHeroHeadIconName(thisHeroInfo.HeroType);
        headFrame.spriteName = HeroUIUtil.GetHeadFrameSpriteName(thisHeroInfo.FrameID);
        HeroName.GetComponent<HeroNameUI>().RefreshName(thisHeroInfo.UserHeroName, thisHeroInfo.RebornLevel, thisHeroInfo.CardType, (int)thisHeroInfo.CurLevel);
        label_power.text = MMUIHelper.BuildString(LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_50"), ": ", (int)thisHeroInfo.FightPower);
    }
}
