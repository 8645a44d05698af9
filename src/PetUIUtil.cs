// The game's pet sprites and colours for the UI.
using IxdeZo.Data;
using UnityEngine;

public static class PetUIUtil
{
    public static string GetPetIconName(PetInfo pet)
    {
        return "pet_" + pet.PetID;
    }

    /// <summary>
    /// A frame per quality: C "kuang_1" up to SS "kuang_5".
    /// </summary>
    public static string GetPetFrameName(PetInfo pet)
    {
        return "kuang_" + ((int)pet.ThisQuality + 1);
    }

    public static string GetPetSkillName(PetInfo pet)
    {
        return "petskill_" + pet.PetSkillList[0].PetSkillId;
    }

    /// <summary>
    /// The text colour of an assist attribute's quality, C (white) to SS (gold).
    /// </summary>
    public static Color GetPetAttriColor(PetAssistAttriInfo attri)
    {
        switch (attri.QualityType)
        {
            case AttriQualityType.B:
                return new Color(0.18f, 0.84f, 0.18f, 1f);
            case AttriQualityType.A:
                return new Color(0.18f, 0.6f, 1f, 1f);
            case AttriQualityType.S:
                return new Color(0.76f, 0.29f, 1f, 1f);
            case AttriQualityType.SS:
                return new Color(1f, 0.7f, 0f, 1f);
            default:
                return Color.white;
        }
    }
}
