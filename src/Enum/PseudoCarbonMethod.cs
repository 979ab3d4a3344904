/*
 * Pseudo-component carbon method choice; members start at 1, so a default zero matches none.
 */
namespace ThermoFAST.Enum
{
    public enum PseudoCarbonMethod
    {
        AttallaBoilingRanges = 1,
        ScnCorrelation = 2
    }
}
