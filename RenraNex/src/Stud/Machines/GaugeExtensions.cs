/*
 * Maps each gauge to a steel thickness in inches and derives a short identifier string from that
 * thickness.
 */
using System;
using RenraNex.Operations;

namespace RenraNex.Stud.Machines; 

public static class GaugeExtensions
{
    public static string ToIdentifier(this Gauge g)
    {
        // The identifier is the thickness in thousandths of an inch, rounded to a whole number:
        // for G14, 0.068 * 1000 = 68, which gives "68".
        return (g.ToInches() * 1000).ToString("##");
    }

    public static double ToInches(this Gauge g)
    {
        return g switch
        {
            Gauge.G12 => 0.097,
            Gauge.G14 => 0.068,
            Gauge.G16 => 0.054,
            Gauge.G18 => 0.043,
            Gauge.G20 => 0.033,
            Gauge.G22 => 0.027,
            _ => throw new IndexOutOfRangeException($"Missing implementation for {g}.")
        };
    }
}
