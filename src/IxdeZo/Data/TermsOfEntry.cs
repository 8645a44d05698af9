// How a guild admits new members: everyone, no one, or players above a power threshold.
namespace IxdeZo.Data
{
    public enum TermsOfEntry
    {
        ReceiveAll,
        ReceiveNone,
        NeedPower
    }
}
