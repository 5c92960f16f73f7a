/*
 * On each InitializeCityCommand an anchor starts forwarding impulses: every SendImpulseCommand
 * without a Source goes to the anchor's neighbour as a new command with the same magnitude and the
 * anchor as Source.
 */
using Assets.Code.GGJ2017.Commands;
using Assets.Code.GGJ2017.Models;
using UniRx;
using Zenject;
using JalneRel;

namespace Assets.Code.GGJ2017.Controls
{
    public class InitializeAnchorControl : SubscriberBase
    {
        [Inject]
        public void Setup(IObservable<InitializeCityCommand> initializeCommand, IAnchorModel anchorModel, IObservable<SendImpulseCommand> impulseCommand, IEntity anchorEntity)
        {
            AddSubscription(initializeCommand.Subscribe(command =>
            {
                InitializeAnchor(anchorModel, impulseCommand, anchorEntity);
            }));
        }

        private void InitializeAnchor(IAnchorModel anchorModel, IObservable<SendImpulseCommand> impulseCommand, IEntity anchorEntity)
        {
            // The null-Source filter keeps the commands this method publishes, which name the
            // anchor as Source, from being forwarded again.
            AddSubscription(impulseCommand
                .Where(command => command.Source == null)
                .Subscribe(command =>
                {
                    // The neighbour is read as each command arrives, so it follows the latest
                    // value in the anchor model.
                    anchorModel.Neighbor.Value.InjectAction(SendImpulse(command, anchorEntity)).Execute();
                }));
        }

        private System.Action<IObserver<SendImpulseCommand>> SendImpulse(SendImpulseCommand command, IEntity anchorEntity)
        {
            return (sendImpulseCommand) => sendImpulseCommand.OnNext(new SendImpulseCommand(command.Magnitude, anchorEntity));
        }
    }
}
