/*
 * Shows how many of item 25 the player owns against the amount needed for the first skill's next
 * star. Its button asks PetManager to raise that skill.
 */
using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    public class ItemPetSkillLevelUpPage : BasePetItemPage
    {
        GameObject btn_levelUp;
        UILabel label_num;
        GameObject item;

        protected override void Awake()
        {
            base.Awake();
            UIEventListener.Get(btn_levelUp).onClick = LevelUp;
        }

        public override void LoadContent()
        {
            btn_levelUp = gameObject.FindDeepChild("btn_levelUp").gameObject;
            label_num = gameObject.FindDeepChild<UILabel>("label_num");
            item = gameObject.FindDeepChild("item").gameObject;
        }

        public override void RefreshUI()
        {
            // The text reads owned over needed, so 7 owned and 10 needed give "7/10".
            label_num.text = ItemManager.Instance.GetItemNumById(25).ToString() + "/" +
                             PetManager.Instance.GetSkillUpNum(ThisPetInfo.PetSkillList[0].CurrentStar + 1);
            // -1 for the next star means no further upgrade, so the count text is replaced by a
            // localized message.
            if (PetManager.Instance.GetSkillUpNum(ThisPetInfo.PetSkillList[0].CurrentStar + 1) == -1)
            {
                label_num.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_222");
            }

            // Reassigned on every refresh; tapping the item shows where item 25 comes from.
            UIEventListener.Get(item).onClick = (GameObject go) =>
            {
                RewardHelper.ShowPetSource(ItemManager.Instance.GetItemInfoByID(25));
            };
        }

        public void LevelUp(GameObject btn)
        {
            PetManager.Instance.PetSkillUp(ThisPetInfo);
        }
    }
}
