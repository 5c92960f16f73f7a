/*
 * Message naming which edge fired; EdgeTriggerControl publishes it and DebugOnEdgeTriggeredControl
 * logs it.
 */
namespace Assets.Code.GGJ2017.Commands
{
    public struct EdgeTriggeredCommand
    {
        public readonly EdgeTrigger Trigger;

        public EdgeTriggeredCommand(EdgeTrigger trigger)
        {
            Trigger = trigger;
        }
    }
}
