/*
 * Names the two sides, left and right, that an edge trigger can refer to.
 */
namespace Assets.Code.GGJ2017.Commands
{
    public enum EdgeTrigger
    {
        Left, 
        Right
    }
}
