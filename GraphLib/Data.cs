/*
 * Measured point with frequency, gain and phase that can be ordered against other points.
 */
using System;

namespace GraphLib
{
    public interface Data : IComparable<Data>
    {
        double Frequency { get;}
        double Gain { get;}
        double Phase { get;}
    }
}
