/*
 * Impulse message carrying a magnitude and a Source entity; InitializeAnchorControl handles only
 * commands whose Source is null.
 */
using JalneRel;

namespace Assets.Code.GGJ2017.Commands
{
    public class SendImpulseCommand
    {
        public readonly float Magnitude;
        public readonly IEntity Source;

        public SendImpulseCommand(float magnitude, IEntity source)
        {
            Magnitude = magnitude;
            Source = source;
        }
    }
}
