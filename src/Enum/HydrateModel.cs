namespace ThermoFAST.Enum;

/// <summary>
/// The desired gas-hydrate model
/// </summary>
public enum HydrateModel
{
    /// Automatic hydrate model selection
    Auto = 0,

    /// Kontogeorgis hydrate model
    Kontogeorgis = 1,

    /// Kumari hydrate model
    Kumari = 2,

    /// Hielscher hydrate model
    Hielscher = 3,

    /// Mahabadian hydrate models
    Mahabadian = 4,

    /// Zhu hydrate models
    Zhu = 5
}
