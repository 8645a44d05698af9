namespace IxdeZo.UI
{
    /// <summary>
    /// The quality a ChooseQualityButtonUI option stands for (set on the prefab), lowest first and
    /// numbered like EquipColor.
    /// </summary>
    public enum QualityLevelType
    {
        White = 0,
        Green = 1,
        Blue = 2,
        Purple = 3,
        Gold = 4
    }
}
