namespace ThermoFAST.IonTrio;

/// <summary>
/// Values start at zero and run without gaps to 11, one per property. Molalities and ln(SIAC) cover
/// three species, but ln(gamma) covers only two. Molalities are per kg of water and excess Gibbs
/// energy is in J/kg water.
/// </summary>
public enum PropertyId
{
    /// <summary>
    /// Ionic strength in mol/kg water.
    /// </summary>
    IonicStrength = 0,

    /// <summary>
    /// Molality m1 in mol/kg water.
    /// </summary>
    Molality1 = 1,

    /// <summary>
    /// Molality m2 in mol/kg water.
    /// </summary>
    Molality2 = 2,

    /// <summary>
    /// Molality m3 in mol/kg water.
    /// </summary>
    Molality3 = 3,

    /// <summary>
    /// Selected ionic solvation Gibbs energy ln(SIAC) for m1.
    /// </summary>
    LnSiac1 = 4,

    /// <summary>
    /// Selected ionic solvation Gibbs energy ln(SIAC) for m2.
    /// </summary>
    LnSiac2 = 5,

    /// <summary>
    /// Selected ionic solvation Gibbs energy ln(SIAC) for m3.
    /// </summary>
    LnSiac3 = 6,

    /// <summary>
    /// Single ionic activity coefficient ln(gamma1).
    /// </summary>
    LnGamma1 = 7,

    /// <summary>
    /// Single ionic activity coefficient ln(gamma2).
    /// </summary>
    LnGamma2 = 8,

    /// <summary>
    /// Osmotic coefficient of water.
    /// </summary>
    OsmoticCoefficient = 9,

    /// <summary>
    /// Water activity.
    /// </summary>
    WaterActivity = 10,

    /// <summary>
    /// Excess Gibbs energy in J/kg water.
    /// </summary>
    ExcessGibbsEnergy = 11
}
