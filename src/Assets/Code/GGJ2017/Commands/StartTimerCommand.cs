namespace Assets.Code.GGJ2017.Commands
{
    /// <summary>
    /// Starts the round's countdown from the current time.
    /// </summary>
    public class StartTimerCommand
    { }
}
