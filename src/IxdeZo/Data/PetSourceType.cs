/*
 * Where a pet came from; PetDrawing is 0, the default.
 */
namespace IxdeZo.Data
{
    public enum PetSourceType
    {
        PetDrawing,
        Secret,
        Gift,
        PetStore
    }
}
