// The pool of stage effects.
namespace IxdeZo.Misc
{
    public class FxObjectLib : GameObjectLib<FxObjectLib>
    {
    }
}
