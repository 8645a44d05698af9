namespace IxdeZo.Data
{
    /// <summary>
    /// Server int: 0 = available, 1 = not available.
    /// </summary>
    public enum ReceiveState
    {
        Available = 0,
        NotAvailable = 1
    }
}
