/*
 * Mass or molar inhibitor concentration basis; a default zero value matches neither member.
 */
namespace ThermoFAST.HydrateInhibitor;

public enum ConcentrationBasis
{
    Mass = 1,
    Molar = 2
}
