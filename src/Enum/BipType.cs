namespace ThermoFAST.Enum;

/// <summary>
/// Only the first three values are pinned to 1 to 3. The rest take 4 onward by position, so
/// inserting a member shifts every later number.
/// </summary>
public enum BipType
{
    /// Vapour-Liquid Phase Equilibria (VLE) Binary Interaction Parameters (BIP) for SRK, vdW and PR cubic EOSs.
    CubicVle = 1,

    /// Solid-Fluid Equilibria (SFE) Binary Interaction Parameters (BIP) for SRK and vdW cubic EOSs.
    CubicSfe = 2,

    /// Binary Interaction Parameters (BIP) for the Cubic-Plus-Association (CPA) EOS.
    Cpa = 3,

    /// QC PR Binary Interaction Parameter Third Coefficients (k-instance) for a given component.
    QccK,

    /// QC PR Binary Interaction Parameter Fourth Coefficients (l-instance) for a given component.
    QccL,

    /// Extended corresponding states (ECS) viscosity coefficient (h)
    EcsViscH,

    /// Extended corresponding states (ECS) viscosity coefficient (f)
    EcsViscF,

    /// Extended corresponding states (ECS) thermal conductivity coefficient (h)
    EcsTcndH,

    /// Extended corresponding states (ECS) thermal conductivity coefficient (f)
    EcsTcndF
}
