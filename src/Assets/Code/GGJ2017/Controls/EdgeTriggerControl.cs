/*
 * Publishes an EdgeTriggeredCommand the first time Godzilla's x passes the left edge and,
 * separately, the first time it passes the right edge.
 */
using Assets.Code.GGJ2017.Commands;
using Assets.Code.GGJ2017.Models;
using UniRx;
using Assets.Code.GGJ2017.Values;
using UnityEngine;
using Zenject;
using JalneRel;

namespace Assets.Code.GGJ2017.Controls
{
    public class EdgeTriggerControl : SubscriberBase
    {
        [Inject]
        public void Setup(IGodzillaStateModel godzillaModel, EdgeTriggerConfiguration config, IObserver<EdgeTriggeredCommand> edgeTriggered)
        {
            // Waits for the state model to name a Godzilla entity, then streams the x of its 2D
            // transform position; each subscription below builds its own copy of this chain.
            IObservable<float> xCoordStream = godzillaModel.GodzillaEntity
                .WhereNotNull()
                .SelectMany(godzilla => godzilla.InjectFunc(GetXCoordStream()).Execute());

            // Comparisons are strict: with LeftEdgeX -10, x -10 doesn't fire but -10.5 does; First
            // completes the stream, so each edge fires at most once.
            xCoordStream
                .Where(xPos => xPos < config.LeftEdgeX)
                .First()
                .Subscribe(_ => edgeTriggered.OnNext(new EdgeTriggeredCommand(EdgeTrigger.Left)))
                .AddTo(Subscriptions);

            xCoordStream
                .Where(xPos => xPos > config.RightEdgeX)
                .First()
                .Subscribe(_ => edgeTriggered.OnNext(new EdgeTriggeredCommand(EdgeTrigger.Right)))
                .AddTo(Subscriptions);
        }

        private System.Func<ITransform2DComponent, IObservable<float>> GetXCoordStream()
        {
            return (transformComponent) => transformComponent.Position.Select(pos => pos.x);
        }
    }
}
