/*
 * Inspector-set impulse generator configuration exposed read-only through IConfigurationContainer;
 * the component adds no behaviour beyond returning the serialized field.
 */
using Assets.Code.GGJ2017.Values;
using JalneRel;
using UnityEngine;

namespace Assets.Code.GGJ2017.Components
{
    public class ImpulseSourceConfigurationComponent : MonoBehaviour, IConfigurationContainer<ImpulseGeneratorConfiguration>
    {
        [SerializeField]
        private ImpulseGeneratorConfiguration _configuration;

        public ImpulseGeneratorConfiguration Configuration
        {
            get { return _configuration; }
        }
    }
}
