/*
 * Inspector-set timer configuration exposed read-only through IConfigurationContainer, returning
 * the serialized field unchanged on every read.
 */
using Assets.Code.GGJ2017.Values;
using UnityEngine;
using JalneRel;

namespace Assets.Code.GGJ2017.Components
{
    public class TimerConfigurationContainer : MonoSubscriberBase, IConfigurationContainer<TimerConfiguration>
    {
        [SerializeField]
        private TimerConfiguration _configuration;

        public TimerConfiguration Configuration
        {
            get { return _configuration; }
        }
    }
}
