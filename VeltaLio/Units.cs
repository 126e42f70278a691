/*
 * Enumerations of the units each kind of quantity in UnitType can be given in. No member has an
 * explicit value, so each stands for its place counting from 0 (LengthUnit.Meter is 0, Inch is 4),
 * and a member added anywhere but at the end shifts the values of those after it.
 */
namespace VeltaLio
{
    /// <summary>
    /// The kind of quantity a Param_Unitized carries; each kind has its own unit enum below.
    /// </summary>
    public enum UnitType
    {
        Length,
        Force,
        Moment,
        Stress,
        Temperature,
        Time,
        Angle
    }

    public enum LengthUnit
    {
        Meter,
        Centimeter,
        Millimeter,
        Foot,
        Inch
    }

    public enum ForceUnit
    {
        Newton,
        Kilonewton,
        Meganewton,
        KilopoundForce
    }

    public enum MomentUnit
    {
        NewtonMeter,
        KilonewtonMeter,
        KilopoundForceFoot
    }

    public enum StressUnit
    {
        Pascal,
        Kilopascal,
        Megapascal,
        Gigapascal,
        KilopoundForcePerSquareInch
    }

    public enum TemperatureUnit
    {
        DegreeCelsius,
        DegreeFahrenheit,
        Kelvin
    }

    public enum TimeUnit
    {
        Second,
        Minute,
        Hour,
        Day
    }

    public enum AngleUnit
    {
        Radian,
        Degree
    }
}
