/*
 * One hero slot on the selection screen, drawn in a locked, empty or filled state. SetInfo stores
 * the hero data and redraws. RefreshUI picks the state from the player's unlocked slot count and
 * from whether data is present. The selection window reads the stored data back when the banner is
 * clicked.
 */
using UnityEngine;
using FensaVel.UI;
using IxdeZo.Data;
using System;

namespace IxdeZo.UI
{
    public class HeroBanner : MonoBehaviour 
    {
        GameObject empty;
        GameObject existed;
        UILabel nameLabel;
        UILabel detailLabel;
        GameObject lockObj;

        /// <summary>
        /// Slot number, compared with the unlocked slot count to decide whether this banner is
        /// locked.
        /// </summary>
        [SerializeField]
        int bannerId;

        public HeroBaseData ThisHeroBaseData { get; private set; }


        void Awake()
        {
            empty = transform.FindChild("empty").gameObject;
            existed = transform.FindChild("existed").gameObject;
            nameLabel = MMUIHelper.FindDeepChild<UILabel>(existed, "nameLabel");
            detailLabel = MMUIHelper.FindDeepChild<UILabel>(existed, "detailLabel");
            lockObj = transform.FindChild("lock").gameObject;
        }

        public void RefreshUI()
        {
            // With 2 slots unlocked, a banner whose id is 3 shows only the lock and skips the
            // rest.
            if (User.Me.GetUnlockedSlotNum() < bannerId)
            {
                empty.SetActive(false);
                existed.SetActive(false);
                lockObj.SetActive(true);
                return;
            }

            lockObj.SetActive(false);

            if (ThisHeroBaseData != null)
            {
                empty.SetActive(false);
                existed.SetActive(true);
                // The hero type string must name a HeroType member, because Enum.Parse throws
                // otherwise.
                HeroType type = (HeroType)Enum.Parse(typeof(HeroType), ThisHeroBaseData.HeroType);
                nameLabel.text = ThisHeroBaseData.UserHeroName;
                detailLabel.text = MMUIHelper.BuildString("Lv", ThisHeroBaseData.UserHeroLevel, " ", HeroUIUtil.GetHeroTypeDes(Singleton<HeroManager>.Instance.HeroTypeDic[type].HeroType));
            }
            else
            {
                empty.SetActive(true);
                existed.SetActive(false);
            }
        }

        public void SetInfo(HeroBaseData hBaseData)
        {
            ThisHeroBaseData = hBaseData;
            RefreshUI();
        }
    }
}
