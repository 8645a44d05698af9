// Friendship: the share of the full bonus a friend's likability gives (1000 likability is full).
using UnityEngine;

namespace IxdeZo
{
    public static class LikabilityHelper
    {
        private const float FullLikability = 1000f;

        public static float LikabilityToPro(int likability)
        {
            return Mathf.Clamp01(likability / FullLikability);
        }
    }
}
