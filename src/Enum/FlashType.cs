/*
 * Flash calculation kinds numbered 1 to 11, so a default zero value matches no member.
 */
namespace ThermoFAST.Enum;

public enum FlashType
{
    Pt = 1,
    BblT = 2,
    DewT = 3,
    BblP = 4,
    DewP = 5,
    Ph = 6,
    Td = 7,
    Ps = 8,
    Ud = 9,
    Pq = 10,
    Tq = 11
}
