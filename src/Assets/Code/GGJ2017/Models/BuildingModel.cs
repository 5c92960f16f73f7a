/*
 * Holds a building's left and right neighbor entities as reactive properties and, given one
 * neighbor, returns the other by comparing entity Ids.
 */
using ModestTree;
using System;
using UniRx;
using UnityEngine;
using Zenject;
using JalneRel;

namespace Assets.Code.GGJ2017.Models
{
    public class BuildingModel : Model, IBuildingModel
    {
        public BuildingModel()
        {
            LeftNeighbor = AddProperty(new ReactiveProperty<IEntity>());
            RightNeighbor = AddProperty(new ReactiveProperty<IEntity>());
        }

        public IReactiveProperty<IEntity> LeftNeighbor { get; private set; }
        public IReactiveProperty<IEntity> RightNeighbor { get; private set; }

        public IEntity GetOppositeNeighbor(IEntity neighborEntity)
        {
            // Both slots must be filled, since a null Value fails on .Id. Left is checked first,
            // so when both slots hold the same Id the right neighbor comes back. An Id matching
            // neither throws ArgumentException.
            if (neighborEntity.Id == LeftNeighbor.Value.Id)
            {
                return RightNeighbor.Value;
            }

            if (neighborEntity.Id == RightNeighbor.Value.Id)
            {
                return LeftNeighbor.Value;
            }

            throw new ArgumentException("Entity " + neighborEntity.Id + " is not my neighbor");
        }
    }
}
