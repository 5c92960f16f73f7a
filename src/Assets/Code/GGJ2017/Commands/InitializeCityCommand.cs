/*
 * Data-free signal sent a frame after a city is built; anchors initialize on it.
 */
namespace Assets.Code.GGJ2017.Commands
{
    public class InitializeCityCommand
    { }
}
