// The game's callback a guide step calls when the player has done it.
namespace FensaVel.Guider
{
    public delegate void StepEndDelegate(StepInfo step);
}
