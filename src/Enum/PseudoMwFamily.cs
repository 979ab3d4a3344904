/*
 * Pseudo-component family choice numbered 1 to 4; a default zero value matches no member.
 */
namespace ThermoFAST.Enum
{
    public enum PseudoMwFamily
    {
        NParaffin = 1,
        Naphthene = 2,
        Aromatic = 3,
        GeneralizedScn = 4
    }
}
