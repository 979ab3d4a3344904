namespace ThermoFAST.Enum;

/// <summary>
/// The desired gas-hydrate formation type
/// </summary>
public enum HydrateFormationType
{
    /// <summary>
    /// None is -1, so the default value zero is Auto, not None. Meaning no hydrate requires setting
    /// None explicitly.
    /// </summary>
    None = -1, // When model is no defined

    /// Auto hydrate equilibria. The hydrate type is determimned based on fluid type and composition
    Auto = 0,

    /// Type I (Si only) hydrate equilibria
    SiOnly = 1,

    /// Types II (Sii only) hydrate equilibria
    SiiOnly = 2,

    /// Both types (Si and Sii) hydrate equilibria
    SiSii = 3
}
