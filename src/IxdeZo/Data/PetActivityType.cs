/*
 * Two pet activity kinds, Once (0) and Tence (1).
 */
namespace IxdeZo.Data
{
    public enum PetActivityType
    {
        Once,
        Tence
    }
}
