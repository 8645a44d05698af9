// Stand-in for Fjj's DragModel: the same model-drag background as Wellavia's, under the name one window imports it by.
namespace Fjj
{
    public class DragModel : Wellavia.DragModel
    {
    }
}
