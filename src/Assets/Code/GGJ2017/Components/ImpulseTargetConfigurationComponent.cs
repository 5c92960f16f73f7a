/*
 * Inspector-set impulse target configuration exposed read-only through IConfigurationContainer; it
 * derives from MonoSubscriberBase rather than directly from MonoBehaviour.
 */
using Assets.Code.GGJ2017.Values;
using UnityEngine;
using JalneRel;

namespace Assets.Code.GGJ2017.Components
{
    public class ImpulseTargetConfigurationComponent : MonoSubscriberBase, IConfigurationContainer<ImpulseTargetConfiguration>
    {
        [SerializeField]
        private ImpulseTargetConfiguration _configuration;

        public ImpulseTargetConfiguration Configuration
        {
            get { return _configuration; }
        }
    }
}
