/*
 * Message whose magnitude BuildCityControl forwards as a SendImpulseCommand to the current impulse
 * target.
 */
namespace Assets.Code.GGJ2017.Commands
{
    public struct EmitImpulseCommand
    {
        public readonly float Magnitude;

        public EmitImpulseCommand(float magnitude)
        {
            Magnitude = magnitude;
        }
    }
}
