/*
 * How a pet moves: Walk (0, the default) or Fly.
 */
namespace IxdeZo.Data
{
    public enum PetMoveType
    {
        Walk,
        Fly
    }
}
