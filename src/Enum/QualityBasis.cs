namespace ThermoFAST.Enum;

/// <summary>
/// Molar is 1 and Mass is 2, with no zero member.
/// </summary>
public enum QualityBasis
{
    Molar = 1, // Molar quality
    Mass = 2 // Mass quality
}
