/*
 * Exposes a normalised time, a clock sprite and an alive flag.
 */
using UnityEngine;

namespace Game.UI
{
    public interface TimerObject
    {
        float NormalizedTime();
        Sprite ClockPicture();
        bool Alive();
    }
}
