/*
 * Holds the inspector-set left and right edge x positions that EdgeTriggerControl compares
 * Godzilla's x against, and draws them in the editor scene view.
 */
using Assets.Code.GGJ2017.Values;
using UnityEngine;
using JalneRel;

namespace Assets.Code.GGJ2017.Components
{
    public class EdgeTriggerConfigurationContainer : MonoSubscriberBase, IConfigurationContainer<EdgeTriggerConfiguration>
    {
        [SerializeField]
        private EdgeTriggerConfiguration _configuration;

        public EdgeTriggerConfiguration Configuration
        {
            get { return _configuration; }
        }

        /// <summary>
        /// Each edge is drawn as a 0.5 wide, 100 tall wire box centred at y 0 on its x, red for the
        /// left edge and green for the right.
        /// </summary>
        private void OnDrawGizmos()
        {
            Gizmos.color = Color.red;
            Gizmos.DrawWireCube(new Vector3(Configuration.LeftEdgeX, 0), new Vector3(0.5f, 100));
            Gizmos.color = Color.green;
            Gizmos.DrawWireCube(new Vector3(Configuration.RightEdgeX, 0), new Vector3(0.5f, 100));
        }
    }
}
