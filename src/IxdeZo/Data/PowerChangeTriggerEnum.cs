namespace IxdeZo.Data
{
    /// <summary>
    /// Names of the TotalPower event keys.
    /// </summary>
    public enum PowerChangeTriggerEnum
    {
        Attri,
        Skill,
        Genius,
        Pet,
        Jewel
    }
}
