/*
 * Association scheme codes: None is -1, N1a is 1, and each later member counts up, ending at N2ed
 * = 13.
 */
namespace ThermoFAST.Enum
{
    public enum AssocScheme
    {
        None = -1,
        N1a = 1,
        N2a,
        N2b,
        N2c,
        N3a,
        N3b,
        N4a,
        N4b,
        N4c,
        N4e,
        N1ea,
        N2ea,
        N2ed
    }
}
