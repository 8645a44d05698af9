/*
 * Draws one pet's head tile: icon, quality frame, star row, a marker when any level, star or skill
 * upgrade is available, and a rank badge. Children are found once in Awake. SetPet stores the pet
 * and redraws everything. Refresh redraws only the icon, frame and stars, and SetActive toggles
 * the chosen highlight.
 */
using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;
public class PetHeadUI : MonoBehaviour
{
    GameObject stars;
    public PetInfo thisPet;
    UISprite petHead;
    GameObject chosen;
    GameObject haveNew;
    GameObject rank_sprite;
    UILabel label_rank;

    void Awake()
    {
        LoadContent();
    }

    void LoadContent()
    {

        stars = MMUIHelper.FindDeepChild(gameObject, "stars").gameObject;
        petHead = MMUIHelper.FindDeepChild<UISprite>(gameObject, "petHead");
        chosen = MMUIHelper.FindDeepChild(gameObject, "chosen").gameObject;
        haveNew = MMUIHelper.FindDeepChild(gameObject, "haveNew").gameObject;
        rank_sprite = MMUIHelper.FindDeepChild(gameObject, "rank_sprite").gameObject;
        label_rank = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_rank");
    }

    public void SetPet(PetInfo pet)
    {
        thisPet = pet;
        RefreshUI();
    }

    public void RefreshUI()
    {
        petHead.spriteName = PetUIUtil.GetPetIconName(thisPet);
        GetComponent<UISprite>().spriteName = PetUIUtil.GetPetFrameName(thisPet);
        // The button's normal sprite is set as well, so the frame is restored when the button
        // returns to its normal state.
        GetComponent<UIButton>().normalSprite = PetUIUtil.GetPetFrameName(thisPet);
        // CreateStar clears and rebuilds the star children on each call, so repeated redraws do
        // not accumulate stars.
        stars.GetComponent<PetStarHelper>().CreateStar((int)thisPet.CurrentStar);
        if (thisPet.IsPetLevelAvailable || thisPet.IsPetStarAvailable || thisPet.IsPetSkillAvailable)
        {
            haveNew.SetActive(true);
        }
        else
        {
            haveNew.SetActive(false);
        }
        // The badge hides when HasRank is false, but the rank text is written either way.
        rank_sprite.SetActive(thisPet.HasRank);
        label_rank.text = thisPet.PetRank.ToString();
    }

    public void Refresh(PetInfo pet)
    {
        thisPet = pet;
        petHead.spriteName = PetUIUtil.GetPetIconName(thisPet);
        GetComponent<UISprite>().spriteName = PetUIUtil.GetPetFrameName(thisPet);
        stars.GetComponent<PetStarHelper>().CreateStar((int)thisPet.CurrentStar);
    }

    /// <summary>
    /// Shows or hides only the chosen marker child; the tile itself stays active.
    /// </summary>
    public void SetActive(bool isChose)
    {
        if (isChose)
        {
            chosen.SetActive(true);
        }
        else
        {
            chosen.SetActive(false);
        }
    }
}
