/*
 * UniRx operators that map streams of positions between screen and world space through a camera.
 */
using UniRx;
using UnityEngine;

namespace JalneRel {
	public static class ObservableVector3Extensions {
		/// <summary>Converts the Vector3 into a world position.</summary>
		public static IObservable<Vector3> ScreenToWorld(this IObservable<Vector3> source, float? distance = null, Camera camera = null) {
			// Camera.main is looked up once, when the operator is built, whereas WorldToScreen
			// looks it up for each item.
			camera = camera ?? Camera.main;


			// The incoming z is ignored: (100, 200, 5) is unprojected at distance, or at the near
			// clip plane when distance is null.
			return source.Select(screenPos => camera.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, distance.HasValue ? distance.Value : camera.nearClipPlane)));
		}

		/// <summary>Converts the Vector3 into a screen position.</summary>
		public static IObservable<Vector3> WorldToScreen(this IObservable<Vector3> source, Camera camera = null) {
			return source.Select(worldPos => (camera ?? Camera.main).WorldToScreenPoint(worldPos));
		}
	}
}
