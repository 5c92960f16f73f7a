using Assets.Code.GGJ2017.Values;
using UnityEngine;
using JalneRel;

namespace Assets.Code.GGJ2017.Components
{
    /// <summary>
    /// Exposes the serialized airplane and cloud spawn settings.
    /// </summary>
    public class SpawnConfigurationContainer : MonoSubscriberBase, IConfigurationContainer<SpawnConfiguration>
    {
        [SerializeField]
        private SpawnConfiguration _configuration;

        public SpawnConfiguration Configuration
        {
            get { return _configuration; }
        }
    }
}
