/*
 * Logs the name of each edge trigger to the Unity console for every EdgeTriggeredCommand received
 * while the control's subscriptions live.
 */
using Assets.Code.GGJ2017.Commands;
using UniRx;
using UnityEngine;
using Zenject;
using JalneRel;

namespace Assets.Code.GGJ2017.Controls
{
    public class DebugOnEdgeTriggeredControl : SubscriberBase
    {
        [Inject]
        public void Setup(IObservable<EdgeTriggeredCommand> edgeTriggered)
        {
            edgeTriggered
                .Subscribe(command => Debug.Log(command.Trigger.ToString()))
                .AddTo(Subscriptions);
        }
    }
}
