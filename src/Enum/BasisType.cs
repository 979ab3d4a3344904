namespace ThermoFAST.Enum;

public enum BasisType
{
    /// <summary>
    /// Total is zero, so it is what an unset basis reads as.
    /// </summary>
    Total = 0,  // Total basis
    Molar = 1,  // Molar basis (per mol)
    Mass = 2    // Mass basis (per kg)
}
