// The pool of stage bullets.
namespace IxdeZo.Misc
{
    public class BulletObjLib : GameObjectLib<BulletObjLib>
    {
    }
}
