/*
 * Binds an AnchorModel with its single Neighbor slot, a transform component, a SendImpulseCommand
 * and InitializeAnchorControl into each anchor's own container.
 */
using Assets.Code.GGJ2017.Commands;
using Assets.Code.GGJ2017.Controls;
using Assets.Code.GGJ2017.Models;
using ModestTree;
using UniRx;
using UnityEngine;
using Zenject;
using JalneRel;

namespace Assets.Code.GGJ2017.Entities
{
    public class AnchorEntity : Entity<AnchorEntity>
    {
        public override void InstallBindings()
        {
            Container.BindModel<AnchorModel>();
            Container.BindComponent<TransformComponent>(gameObject);

            Container.BindCommand<SendImpulseCommand>();

            Container.BindControl<InitializeAnchorControl>();
        }

    }
}
