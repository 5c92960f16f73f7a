/*
 * Game phases, from intro through waiting and playing to won or lost.
 */
namespace Assets.Code.GGJ2017.Values
{
    public enum GameState
    {
        Intro,
        WaitingToPlay,
        Playing,
        GameWon,
        GameLost
    }
}
