/*
 * Each time rotation or angular velocity changes, adds to the angular velocity a small term built
 * from the rotation's offset from 180 and the current angular velocity.
 */
using UniRx;
using Zenject;
using JalneRel;

namespace Assets.Code.GGJ2017.Controls
{
	public class MaintainVerticalControl : SubscriberBase
	{
		[Inject]
		public void Setup(
			ITransform2DComponent transformComponent,
			IRigidbody2DComponent rigidBodyComponent)
		{
			transformComponent.Rotation
				.CombineLatest(rigidBodyComponent.AngularVelocity, (rot, vel) => new {RotationOffset = rot - 180, AngularVelocity = vel})
				.Subscribe(o =>
				{
					// Rotation 190 and angular velocity 4 give (10 - 4) * 0.0003 = 0.0018.
					var deltaAngularVelocity = (o.RotationOffset - o.AngularVelocity) * .0003f;
					rigidBodyComponent.AddDeltaAngularVelocity(deltaAngularVelocity);
				}).AddTo(Subscriptions);
		}
	}
}
