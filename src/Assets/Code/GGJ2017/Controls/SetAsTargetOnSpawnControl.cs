using Assets.Code.GGJ2017.Models;
using UniRx;
using Zenject;
using JalneRel;

namespace Assets.Code.GGJ2017.Controls
{
	public class SetAsTargetOnSpawnControl : SubscriberBase
	{
		[Inject]
		public void Setup(IInternalEntity entity, CameraTargetModel cameraTargetModel)
		{
			AddSubscription(
				entity.EntityState.Subscribe(s =>
				{
					// Any state other than Active releases the camera, but only if this entity
					// still holds it, so another entity's target is never cleared.
					if (s == EntityState.Active)
					{
						cameraTargetModel.Target.Value = entity;
					}
					else if (cameraTargetModel.Target.Value == entity)
					{
						cameraTargetModel.Target.Value = null;
					}
				}));
		}
	}
}
