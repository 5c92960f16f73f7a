/*
 * Inspector-set building configuration exposed read-only through IConfigurationContainer, so the
 * building's data comes from the serialized field rather than from code.
 */
using Assets.Code.GGJ2017.Values;
using JalneRel;
using UnityEngine;

namespace Assets.Code.GGJ2017.Components
{
    public class BuildingConfigurationComponent : MonoBehaviour, IConfigurationContainer<BuildingConfiguration>
    {
        [SerializeField]
        private BuildingConfiguration _configuration;

        public BuildingConfiguration Configuration
        {
            get { return _configuration; }
        }
    }
}
