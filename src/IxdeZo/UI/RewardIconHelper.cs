// The sprites and names of the currency rewards, shared by the reward icons.
using IxdeZo.Data;

namespace IxdeZo.UI
{
    /// <summary>
    /// Static lookups for reward icons: ShowReward and GetRewardName branch on the reward type and
    /// send every type they do not list to the currency methods.
    /// </summary>
    public static class RewardIconHelper
    {
        /// <summary>
        /// Gold and every other type not listed fall to the default coin sprite "dj_jb".
        /// </summary>
        public static string GetCurrencySpriteName(CommonRewardType type)
        {
            switch (type)
            {
                case CommonRewardType.Diamond:
                    return "dj_zs";
                case CommonRewardType.Honour:
                    return "dj_ry";
                case CommonRewardType.GuildGold:
                    return "dj_ghb";
                case CommonRewardType.VipValue:
                    return "dj_vip";
                case CommonRewardType.CourageEssence:
                    return "5.10_dj_1";
                case CommonRewardType.SoulCoin:
                    return "5.10_dj_2";
                default:
                    return "dj_jb";
            }
        }

        /// <summary>
        /// VIP points and courage essence wear the gold frame, the other currencies the blue one.
        /// </summary>
        public static string GetCurrencyFrameName(CommonRewardType type)
        {
            // Diamond gets "kuang_3" and VipValue gets "kuang_5"; any other type gets "kuang_3".
            return type == CommonRewardType.VipValue || type == CommonRewardType.CourageEssence ? "kuang_5" : "kuang_3";
        }

        /// <summary>
        /// Localized currency names; a type without a case, such as GuildGold, returns its enum
        /// name, so the label reads "GuildGold".
        /// </summary>
        public static string GetCurrencyName(CommonRewardType type)
        {
            switch (type)
            {
                case CommonRewardType.Diamond:
                    return LocalizationHelper.FormatString("LOCAL_TEXT_CS_6");
                case CommonRewardType.Gold:
                    return LocalizationHelper.FormatString("LOCAL_TEXT_CS_7");
                case CommonRewardType.Honour:
                    return LocalizationHelper.FormatString("LOCAL_TEXT_CS_8");
                case CommonRewardType.VipValue:
                    return LocalizationHelper.FormatString("LOCAL_TEXT_CS_9");
                case CommonRewardType.CourageEssence:
                    return LocalizationHelper.FormatString("LOCAL_TEXT_CS_10");
                case CommonRewardType.SoulCoin:
                    return LocalizationHelper.FormatString("LOCAL_CS_TEXT_HYPNUS_3");
                default:
                    return type.ToString();
            }
        }

        /// <summary>
        /// Shows any reward on an icon, its frame and an optional name label.
        /// </summary>
        public static void ShowReward(CommonRewardData reward, UISprite icon, UISprite frame, UILabel label_name)
        {
            // Each non-currency branch reads the reward's matching field (Item, Genius, pet,
            // fashion, Equip or jewel), so that field must be set for the type; icon and frame
            // must not be null.
            switch (reward.RewardType)
            {
                case CommonRewardType.Item:
                    icon.spriteName = ItemUIUtil.GetItemSpriteName(reward.Item);
                    frame.spriteName = ItemUIUtil.GetItemFrameSpriteName(reward.Item);
                    break;
                // A talent and its fragments share the talent's icon and frame.
                case CommonRewardType.Genius:
                case CommonRewardType.GeniusFrag:
                    icon.spriteName = GeniusUIUtil.GetGeniusIconSprite(reward.Genius);
                    frame.spriteName = GeniusUIUtil.GetGeniusFrameSprite(reward.Genius);
                    break;
                // A pet and its fragments share the pet's icon and frame.
                case CommonRewardType.Pet:
                case CommonRewardType.PetFrag:
                    icon.spriteName = PetUIUtil.GetPetIconName(reward.pet);
                    frame.spriteName = PetUIUtil.GetPetFrameName(reward.pet);
                    break;
                case CommonRewardType.Fashion:
                    icon.spriteName = EquipUIUtil.GetFashionSpriteName(reward.fashion);
                    frame.spriteName = EquipUIUtil.GetFashionFrameName(reward.fashion);
                    break;
                case CommonRewardType.Equip:
                    icon.spriteName = EquipUIUtil.GetEquipSpriteName(reward.Equip);
                    frame.spriteName = EquipUIUtil.GetEquipFrameSpriteName(reward.Equip);
                    break;
                case CommonRewardType.Jewel:
                    icon.spriteName = JewelUIUtil.GetJewelSpriteName(reward.jewel);
                    frame.spriteName = JewelUIUtil.GetJewelFrameName(reward.jewel);
                    break;
                // Every remaining type is drawn as a currency.
                default:
                    icon.spriteName = GetCurrencySpriteName(reward.RewardType);
                    frame.spriteName = GetCurrencyFrameName(reward.RewardType);
                    break;
            }
            // Callers without a name label pass null and get only the sprites.
            if (label_name != null)
            {
                label_name.text = GetRewardName(reward);
            }
        }

        /// <summary>
        /// Any reward's name: its item's, talent's, pet's, fashion's, equipment's or jewel's own, or its currency's.
        /// </summary>
        public static string GetRewardName(CommonRewardData reward)
        {
            // Uses the same grouping of types as ShowReward, so a reward's name matches the icon
            // drawn for it.
            switch (reward.RewardType)
            {
                case CommonRewardType.Item:
                    return reward.Item.LocalName;
                case CommonRewardType.Genius:
                case CommonRewardType.GeniusFrag:
                    return reward.Genius.LocalName;
                case CommonRewardType.Pet:
                case CommonRewardType.PetFrag:
                    return reward.pet.LocalName;
                case CommonRewardType.Fashion:
                    return reward.fashion.LocalName;
                case CommonRewardType.Equip:
                    return reward.Equip.LocalName;
                case CommonRewardType.Jewel:
                    return reward.jewel.LocalName;
                default:
                    return GetCurrencyName(reward.RewardType);
            }
        }
    }
}
