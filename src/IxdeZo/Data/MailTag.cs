// The kind of a mail, parsed by name: an ordinary mail, a purchase delivery or a compensation.
namespace IxdeZo.Data
{
    public enum MailTag
    {
        Normal,
        Purchase,
        Compensate
    }
}
