/*
 * Immutable message carrying a single shake intensity value for the camera.
 */
namespace Assets.Code.GGJ2017.Commands
{
    public struct CameraShakeCommand
    {
        public readonly float Intensity;

        public CameraShakeCommand(float intensity)
        {
            Intensity = intensity;
        }
    }
}
