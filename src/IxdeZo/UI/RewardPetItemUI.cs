// A pet reward icon (a pet or its fragments): the pet's icon and frame, its name and the number.
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    public class RewardPetItemUI : MonoBehaviour, IRewardSet
    {
        public void SetThisRewardInfo(CommonRewardData reward)
        {
            RewardIconHelper.ShowReward(reward, GetComponent<UISprite>(), MMUIHelper.FindDeepChild<UISprite>(gameObject, "frame"),
                MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name"));
            MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_num").text = MMUIHelper.BuildString("x", reward.Value);
        }
    }
}
