/*
 * Pairs a float Range with a double Speed in a small value struct.
 */
using System;

namespace ParticleManager
{
    public struct SpeedRange
    {
        public float Range;
        public double Speed;

        public SpeedRange(float _Range, double _Speed)
        {
            Range = _Range;
            Speed = _Speed;
        }
    }
}
