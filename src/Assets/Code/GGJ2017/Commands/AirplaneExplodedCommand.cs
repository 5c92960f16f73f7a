/*
 * Published by AirplaneControl when an airplane entity is destroyed, carrying that entity as
 * Source.
 */
using JalneRel;

namespace Assets.Code.GGJ2017.Commands
{
    public struct AirplaneExplodedCommand
    {
        public readonly IEntity Source;

        public AirplaneExplodedCommand(IEntity source)
        {
            Source = source;
        }
    }
}
