using System;

namespace Assets.Code.GGJ2017.Values
{
    /// <summary>
    /// A charge of the impulse generator.
    /// </summary>
    [Serializable]
    public struct Impulse
    {
        public static readonly Impulse Empty = new Impulse(0);

        public float Magnitude;

        public Impulse(float magnitude)
        {
            Magnitude = magnitude;
        }

        public static Impulse operator +(Impulse impulse, float magnitude)
        {
            return new Impulse(impulse.Magnitude + magnitude);
        }
    }
}
