namespace ThermoFAST.PhaseEnvelope;

/// <summary>
/// Supported phase envelope types.
/// </summary>
public enum EnvelopeType
{
    /// <summary>Standard binary vapour-liquid equilibrium envelope (T or P as primary variable).</summary>
    VapourLiquid = 0,

    /// <summary>Solid-fluid equilibrium envelope.</summary>
    SolidFluid = 1,

    /// <summary>Full multiphase envelope including hydrate and ice phases.</summary>
    FullMultiphase = 2,

    /// <summary>T-x diagram at fixed pressure.</summary>
    TComposition = 3,

    /// <summary>P-x diagram at fixed temperature.</summary>
    PComposition = 4
}
