namespace ThermoFAST.Enum;

/// <summary>
/// None is zero, so an unset model type reads as None.
/// </summary>
public enum FluidModelType
{
    None = 0, // When model is no defined
    Cubic = 1, // Cubic models
    Qcc = 2, // QCC models
    Cpa = 3, // CPA models
    Hlm = 4 // Hydrate models
}
