using IxdeZo.Data;

namespace IxdeZo.DataInterface
{
    /// <summary>
    /// An equipped genius (talent) as the fight sees it.
    /// </summary>
    public interface IGeniusData
    {
        GeniusType GeniusType { get; }
        string GeniusName { get; }
        float GeniusValue { get; }
    }
}
