/*
 * Keeps only the x and y of a Vector3, so (1, 2, 3) gives (1, 2).
 */
using UnityEngine;

namespace JalneRel
{
    public static class VectorExtensions
    {
        /// <summary>
        /// Drops z.
        /// </summary>
        public static Vector2 GetXY( this Vector3 vector )
        {
            return new Vector2( vector.x, vector.y );
        }
    }
}
