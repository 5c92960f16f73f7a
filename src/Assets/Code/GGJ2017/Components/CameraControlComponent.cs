using Assets.Code.GGJ2017.Commands;
using Assets.Code.GGJ2017.Models;
using UniRx;
using UnityEngine;
using Zenject;
using JalneRel;

namespace Assets.Code.GGJ2017.Components
{
    /// <summary>
    /// On the camera: follows the x position of the camera target and shakes on CameraShakeCommand,
    /// offset by the intensity and dying away over the shake duration.
    /// </summary>
    public class CameraControlComponent : MonoSubscriberBase
    {
        [SerializeField]
        private float _shakeDuration = 0.3f;

        private bool _isSetUp;
        private Vector3 _followPosition;
        private float _shakeIntensity;
        private float _shakeTimeLeft;
        private int _shakeStep;

        [Inject]
        public void Setup(IObservable<CameraShakeCommand> cameraShake, CameraTargetModel cameraTargetModel)
        {
            _followPosition = transform.position;
            _isSetUp = true;

            // A new shake replaces what is left of the last one unless that is still stronger.
            AddSubscription(cameraShake.Subscribe(command =>
            {
                _shakeIntensity = Mathf.Max(CurrentShake(), command.Intensity);
                _shakeTimeLeft = _shakeDuration;
            }));

            // A null target, or one without a 2D transform, leaves the camera where it is.
            AddSubscription(cameraTargetModel.Target
                .Select(target => target == null ? Observable.Empty<float>() : GetXCoordStream(target))
                .Switch()
                .Subscribe(x => _followPosition.x = x));
        }

        private void LateUpdate()
        {
            if (!_isSetUp) return;

            _shakeTimeLeft = Mathf.Max(_shakeTimeLeft - Time.deltaTime, 0);

            // The offset turns by about 137 degrees each frame, so the camera jitters around the
            // followed position.
            var angle = ++_shakeStep * 2.4f;
            transform.position = _followPosition + new Vector3((float)System.Math.Cos(angle), (float)System.Math.Sin(angle), 0) * CurrentShake();
        }

        private float CurrentShake()
        {
            return _shakeDuration > 0 ? _shakeIntensity * _shakeTimeLeft / _shakeDuration : 0;
        }

        private IObservable<float> GetXCoordStream(IEntity target)
        {
            var xCoordStream = target.InjectFunc(XCoordStream());
            return xCoordStream.CanExecute ? xCoordStream.Execute() : Observable.Empty<float>();
        }

        private System.Func<ITransform2DComponent, IObservable<float>> XCoordStream()
        {
            return transformComponent => transformComponent.Position.Select(pos => pos.x);
        }
    }
}
