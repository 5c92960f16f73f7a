/*
 * Entity type enum in which each value's TypeOf attribute names the entity class it maps to.
 */
using Assets.Code.GGJ2017.Entities;
using JalneRel;

namespace Assets.Code.GGJ2017.Installers
{
    public enum GGJ2017EntityTypes
    {
        [TypeOf(typeof(BuildingEntityA))]
        BuildingA,
        [TypeOf(typeof(BuildingEntityB))]
        BuildingB,
        [TypeOf(typeof(BuildingEntityC))]
        BuildingC,
        [TypeOf(typeof(AnchorEntity))]
        Anchor,
        [TypeOf(typeof(AirplaneEntity))]
        Airplane,
        [TypeOf(typeof(CloudEntity))]
        Cloud,
        /// <summary>
        /// BuildingD comes after Cloud, so its underlying value is 6 rather than 3; inserting or
        /// reordering values shifts these numbers.
        /// </summary>
        [TypeOf(typeof(BuildingEntityD))]
        BuildingD
    }
}
