/*
 * Maps a screen-space point to a Unity Ray.
 */
using UnityEngine;

namespace JalneRel
{
    public interface ICoordinateConverter
    {
        Ray ScreenPointToRay(Vector3 screenPoint);
    }
}
