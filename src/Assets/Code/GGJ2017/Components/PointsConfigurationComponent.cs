/*
 * Inspector-set points configuration exposed read-only through IConfigurationContainer, returning
 * the serialized field unchanged on every read.
 */
using Assets.Code.GGJ2017.Values;
using UnityEngine;
using JalneRel;

namespace Assets.Code.GGJ2017.Components
{
    public class PointsConfigurationComponent : MonoSubscriberBase, IConfigurationContainer<PointsConfiguration>
    {
        [SerializeField]
        private PointsConfiguration _configuration;

        public PointsConfiguration Configuration
        {
            get { return _configuration; }
        }
    }
}
