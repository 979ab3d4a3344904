/*
 * Pseudo-component property method codes, each set explicitly so every member keeps a fixed
 * integer value.
 */
namespace ThermoFAST.Enum
{
    public enum PseudoPropertyMethod
    {
        MwDensity = 1,
        KeslerLee = 2,
        LegacyInput3 = 3,
        MwOnly = 4,
        CarbonNumber = 5,
        NAlkane = 6,
        AttallaLean = 7,
        AttallaRich = 8,
        AttallaAverage = 9,
        WonModified = 10,
        Won = 11,
        NonNParaffin = 12,
        PinaSolid = 13,
        NAlkaneSolid = 14,
        /// <summary>
        /// Numbering jumps from 14 to 20, so casting 15 through 19 gives undefined values.
        /// </summary>
        PinaApi = 20,
        PinaEquals = 21
    }
}
