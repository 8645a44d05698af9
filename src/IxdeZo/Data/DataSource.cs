namespace IxdeZo.Data
{
    /// <summary>
    /// Which counter a task reads; config rows name it (TaskDataType).
    /// </summary>
    public enum DataSource
    {
        Data,
        Stage,
        Activity
    }
}
