namespace ThermoFAST.Enum;

/// <summary>
/// Auto is zero and so the default. Values 3 and 4 choose a root by the Boyle-line side, then fall
/// back to the nearest finite extremum.
/// </summary>
public enum PhaseHint
{
    Auto = 0,
    Vapour = 1,
    Liquid = 2,

    /// <summary>
    ///     Use the vapour (high density) maximum when the reduced state is on the vapour-like side of the
    ///     Boyle line; otherwise use the nearest finite max.  This matches legacy CalA2 behaviour for
    ///     CalQ-created components.
    /// </summary>
    VapourOrNearestMax = 3,

    /// <summary>
    ///     Use the liquid (low density) minimum when the reduced state is on the liquid-like side of the
    ///     Boyle line; otherwise use the nearest finite local minimum.  This matches legacy CalWMIN
    ///     compressibility routing for scalar property calls.
    /// </summary>
    LiquidOrNearestMin = 4
}
