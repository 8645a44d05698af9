namespace IxdeZo.Data
{
    /// <summary>
    /// How a task's counter takes a new value.
    /// </summary>
    public enum DataGetType
    {
        AddTimes,
        AddValue,
        RefreshValue
    }
}
