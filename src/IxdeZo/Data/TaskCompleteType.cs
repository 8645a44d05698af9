namespace IxdeZo.Data
{
    /// <summary>
    /// Task state; tasks sort by it, so a finished task waiting for its reward comes first and a received one last.
    /// </summary>
    public enum TaskCompleteType
    {
        Complete = 0,
        Uncomplete = 1,
        Received = 2
    }
}
