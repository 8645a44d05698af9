namespace IxdeZo.Data
{
    /// <summary>
    /// Lock is the default (0).
    /// </summary>
    public enum PetState
    {
        Lock = 0,
        Available,
        Assist
    }
}
