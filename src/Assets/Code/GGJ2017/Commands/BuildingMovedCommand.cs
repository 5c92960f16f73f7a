/*
 * Immutable message pairing a movement magnitude with the building entity that moved; both fields
 * are set once in the constructor.
 */
using JalneRel;

namespace Assets.Code.GGJ2017.Commands
{
    public struct BuildingMovedCommand
    {
        public readonly float Magnitude;
        public readonly IEntity Source;

        public BuildingMovedCommand(float magnitude, IEntity source)
        {
            Magnitude = magnitude;
            Source = source;
        }
    }
}
