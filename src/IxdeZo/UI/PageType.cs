// Which pet cultivate page a pet attribute line or tab button belongs to.
namespace IxdeZo.UI
{
    public enum PageType
    {
        Refine,
        Wash
    }
}
