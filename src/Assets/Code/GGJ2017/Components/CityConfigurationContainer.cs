using Assets.Code.GGJ2017.Commands;
using Assets.Code.GGJ2017.Values;
using UniRx;
using UnityEngine;
using Zenject;
using JalneRel;

namespace Assets.Code.GGJ2017.Components
{
    /// <summary>
    /// Holds the serialized city layout and sends BuildCityCommand with it when the scene starts.
    /// </summary>
    public class CityConfigurationContainer : MonoSubscriberBase, IConfigurationContainer<CityConfiguration>
    {
        [SerializeField]
        private CityConfiguration _configuration;

        private IObserver<BuildCityCommand> _buildCityCommand;

        public CityConfiguration Configuration
        {
            get { return _configuration; }
        }

        [Inject]
        public void Setup(IObserver<BuildCityCommand> buildCityCommand)
        {
            _buildCityCommand = buildCityCommand;
        }

        private void Start()
        {
            _buildCityCommand.OnNext(new BuildCityCommand(_configuration));
        }
    }
}
