// A row of reward icons: one icon per reward, from the prefab of its kind, laid out left to right.
using System.Collections.Generic;
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// Builds the reward row under this transform; the per-kind prefabs and the spacing are set in
    /// the inspector.
    /// </summary>
    public class RewardPanelHelper : MonoBehaviour
    {
        public GameObject common;
        public GameObject item;
        public GameObject genius;
        public GameObject pet;
        public GameObject jewel;
        public GameObject fashion;
        /// <summary>
        /// Horizontal step between icons: with the default, three rewards sit at x 0, 100 and 200.
        /// </summary>
        public float Distance = 100f;

        public void SetCurrentReward(List<CommonRewardData> rewards)
        {
            // Old icons are cleared first, so a null or empty list leaves the row empty.
            MMUIHelper.DestroyAllChildren(transform);
            if (rewards == null)
            {
                return;
            }
            for (int i = 0; i < rewards.Count; i++)
            {
                // The position uses the list index, so a skipped reward leaves a gap: if the
                // second icon is null, the third still lands at x 200.
                GameObject icon = CreateIcon(rewards[i]);
                if (icon == null)
                {
                    continue;
                }
                icon.transform.parent = transform;
                icon.transform.localScale = Vector3.one;
                icon.transform.localPosition = new Vector3(i * Distance, 0f, 0f);
            }
        }

        /// <summary>
        /// Picks the prefab by reward type and fills a copy of it; returns null when no prefab is
        /// assigned for that kind.
        /// </summary>
        private GameObject CreateIcon(CommonRewardData reward)
        {
            GameObject prefab;
            switch (reward.RewardType)
            {
                case CommonRewardType.Item:
                    prefab = item;
                    break;
                case CommonRewardType.Genius:
                case CommonRewardType.GeniusFrag:
                    prefab = genius;
                    break;
                case CommonRewardType.Pet:
                case CommonRewardType.PetFrag:
                    prefab = pet;
                    break;
                case CommonRewardType.Jewel:
                    prefab = jewel;
                    break;
                case CommonRewardType.Fashion:
                    prefab = fashion;
                    break;
                // Currencies, Equip and any other unlisted type use the common prefab.
                default:
                    prefab = common;
                    break;
            }
            if (prefab == null)
            {
                return null;
            }
            GameObject icon = (GameObject)Instantiate(prefab);
            // Fashion icons are filled through FashionItemUI; every other prefab must carry a
            // component implementing IRewardSet.
            if (reward.RewardType == CommonRewardType.Fashion)
            {
                icon.GetComponent<FashionItemUI>().SetFashionItemInfo(reward.fashion);
            }
            else
            {
                icon.GetComponent<IRewardSet>().SetThisRewardInfo(reward);
            }
            return icon;
        }
    }
}
