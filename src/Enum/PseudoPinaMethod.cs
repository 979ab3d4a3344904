/*
 * Pseudo-component PINA method choice numbered 1 to 4; a default zero matches no member.
 */
namespace ThermoFAST.Enum
{
    public enum PseudoPinaMethod
    {
        AttallaLean = 1,
        AttallaRich = 2,
        AttallaAverage = 3,
        RiaziDaubert = 4
    }
}
