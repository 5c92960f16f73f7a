/*
 * Input controls: generating an impulse and starting the game.
 */
namespace JalneRel
{
    public enum Control
    {
        GenerateImpulse,
        StartGame
    }
}
