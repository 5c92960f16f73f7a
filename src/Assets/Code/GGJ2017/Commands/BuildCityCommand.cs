/*
 * Message whose city configuration BuildCityControl consumes to spawn anchors and buildings and
 * link them as neighbours.
 */
using Assets.Code.GGJ2017.Values;

namespace Assets.Code.GGJ2017.Commands
{
    public struct BuildCityCommand
    {
        public readonly CityConfiguration Configuration;

        public BuildCityCommand(CityConfiguration configuration)
        {
            Configuration = configuration;
        }
    }
}
