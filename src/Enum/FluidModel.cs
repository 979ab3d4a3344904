namespace ThermoFAST.Enum;

/// <summary>
/// Values are explicit and grouped with gaps. Ref is 1, the GERG-style and other named models are
/// 10 to 19, and the cubic and CPA forms are 20 to 31. Auto is zero, so an unset model reads as
/// Auto. Keep the explicit numbers when adding members.
/// </summary>
public enum FluidModel
{
    Auto = 0,
    Ref = 1,
    Gerg = 10, // Normal properties recommended by GERG-2008 model using classical mixing rules
    EosLng = 11,
    H2Gerg = 12,
    H2Ref = 13,
    EosCg = 14,
    GergFast = 19, // allow the use of GERG-2008 with alternative polynominal mixing rules
    Pr78 = 20, // Peng-Robinson 78 cubic EOS fast/robust method (Implemented by pure substances combining in REFPROP)
    Srk =
        21, // Soave-Redlich-Kwong 72 cubic EOS (SRK) fast/robust method (Implemented by pure substances combining in REFPROP)
    QcPr =
        22, // Quantum-corrected Peng-Robinson cubic EOS (QCPR) fast/robust method (Implemented by pure substances combining in REFPROP)
    Vdw = 28, // Van der Waals fast/robust method (Implemented by pure substances combining in REFPROP)
    Pr76 = 29, // Peng-Robinson 76 cubic EOS fast/robust method (Implemented by pure substances combining in REFPROP)
    CpaPr =
        30, // Cubic-Plus-Association Peng-Robinson EOS fast/robust method (Implemented by pure substances combining in REFPROP)
    CpaSrk =
        31 // Cubic-Plus-Association Soave-Redlich-Kwong EOS fast/robust method (Implemented by pure substances combining in REFPROP)
}
