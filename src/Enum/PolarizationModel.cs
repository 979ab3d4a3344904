namespace ThermoFAST.Enum
{
    /// <summary>
    /// Choice of model for the quantum correction term ΔD in the quantum corrected
    /// SRK (QCSRK) and QC Peng–Robinson EOS.
    ///
    /// The correction is added to the size radius:  D = σ + ΔD.
    ///
    /// Reference: Prausnitz, Lichtenthaler & Gomes (1998), Table 5.2.
    /// </summary>
    public enum PolarizationModel
    {
        /// <summary>
        /// None is -1, so the default zero is Auto, which can still apply corrections. Corrections
        /// are switched off only by setting None. HarveyLemmon and SellnerH2 list fitted
        /// temperature limits, and NobleGas has no high-temperature asymptote.
        /// </summary>
        None = -1, // No quantum corrections are applied.

        Auto = 0, // Automatically applied for well-known substances at supercritical temperatures and low pressures.

        HarveyLemmon = 1, // Harvey & Lemmon (1999) empirical fit to self-consistent He(4) PH potential.
                          //   Tlow = 2.07, Tuse = 37.1, Thigh = 2700 K.

        SellnerH2 = 2, // Valid for pure H2; uses 2θ=37 K (ortho/para weighted mean rotational temperature).
                       //   Tlow = 2.23, Tuse = 36.0, Thigh = 2700 K.

        NobleGas = 3 // Constant ΔD per substance; one entry for He and one for Ne.
                     //   No high-T asymptote (ΔD is substance-specific, not asymptotically linear).

    }
}
