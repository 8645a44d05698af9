// Shows a store entry's reward on a store cell: icon, frame and name by the reward's kind.
using IxdeZo;
using IxdeZo.Data;
using IxdeZo.UI;

/// <summary>
/// Sets a store cell's icon, frame and name from a StoreItemInfo. It picks which of the entry's
/// reward fields to read by RewardType. Whole rewards and their fragments share one look.
/// </summary>
public static class StoreItemIconHelper
{
    public static void ShowReward(StoreItemInfo item, UISprite icon, UISprite frame, UILabel label_name)
    {
        // Only the field that matches RewardType is read (Genius, Item, Dress or Pet), so the
        // other fields may be left unset for that entry.
        switch (item.RewardType)
        {
            case CommonRewardType.Genius:
            case CommonRewardType.GeniusFrag:
                icon.spriteName = GeniusUIUtil.GetGeniusIconSprite(item.Genius);
                frame.spriteName = GeniusUIUtil.GetGeniusFrameSprite(item.Genius);
                label_name.text = item.Genius.LocalName;
                break;
            case CommonRewardType.Item:
                icon.spriteName = ItemUIUtil.GetItemSpriteName(item.Item);
                frame.spriteName = ItemUIUtil.GetItemFrameSpriteName(item.Item);
                label_name.text = item.Item.LocalName;
                break;
            case CommonRewardType.Fashion:
                icon.spriteName = EquipUIUtil.GetFashionSpriteName(item.Dress);
                frame.spriteName = EquipUIUtil.GetFashionFrameName(item.Dress);
                label_name.text = item.Dress.LocalName;
                break;
            // A pet fragment shows the pet's own icon, quality frame and name.
            case CommonRewardType.Pet:
            case CommonRewardType.PetFrag:
                icon.spriteName = PetUIUtil.GetPetIconName(item.Pet);
                frame.spriteName = PetUIUtil.GetPetFrameName(item.Pet);
                label_name.text = item.Pet.LocalName;
                break;
            // Any other reward type is treated as a currency. Its sprites and name come from
            // RewardIconHelper by type alone.
            default:
                icon.spriteName = RewardIconHelper.GetCurrencySpriteName(item.RewardType);
                frame.spriteName = RewardIconHelper.GetCurrencyFrameName(item.RewardType);
                label_name.text = RewardIconHelper.GetCurrencyName(item.RewardType);
                break;
        }
    }
}
