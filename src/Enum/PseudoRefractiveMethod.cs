/*
 * Light- or heavy-fraction refractive method for pseudo-components; a default zero matches neither
 * member.
 */
namespace ThermoFAST.Enum
{
    public enum PseudoRefractiveMethod
    {
        LightFraction = 1,
        HeavyFraction = 2
    }
}
