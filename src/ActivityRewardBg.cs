/*
 * Chooses which of five icon frames shows a reward. Each frame is set in the inspector and must
 * carry an ActivityRewardItemUI. SetReward first hides every frame, then shows only the one
 * matching the reward type and passes the reward on to it.
 */
using UnityEngine;
using IxdeZo.Data;

public class ActivityRewardBg : MonoBehaviour
{
    [SerializeField]
    GameObject common;
    [SerializeField]
    GameObject genius;
    [SerializeField]
    GameObject pet;
    [SerializeField]
    GameObject item;
    [SerializeField]
    GameObject fashion;

    public void SetReward(CommonRewardData reward)
    {
        // Hiding all frames first ensures that at most one frame is visible after a reused icon
        // changes type.
        common.SetActive(false);
        genius.SetActive(false);
        pet.SetActive(false);
        item.SetActive(false);
        fashion.SetActive(false);

        switch (reward.RewardType)
        {
            case CommonRewardType.Gold:
            case CommonRewardType.Diamond:
            case CommonRewardType.Honour:
            case CommonRewardType.Melten:
                common.SetActive(true);
                common.GetComponent<ActivityRewardItemUI>().SetReward(reward);
                break;
            case CommonRewardType.GeniusFrag:
            case CommonRewardType.Genius:
                genius.SetActive(true);
                genius.GetComponent<ActivityRewardItemUI>().SetReward(reward);
                break;
            case CommonRewardType.Item:
                item.SetActive(true);
                item.GetComponent<ActivityRewardItemUI>().SetReward(reward);
                break;
            case CommonRewardType.Fashion:
            case CommonRewardType.FashionReward:
                fashion.SetActive(true);
                fashion.GetComponent<ActivityRewardItemUI>().SetReward(reward);
                break;
            case CommonRewardType.PetFrag:
            case CommonRewardType.Pet:
                pet.SetActive(true);
                pet.GetComponent<ActivityRewardItemUI>().SetReward(reward);
                break;
            // Any type not listed leaves all five frames hidden.
            default:
                break;
        }
    }
}
