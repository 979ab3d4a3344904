namespace ThermoFAST.Dll
{
    /// <summary>
    /// Phase flag, string and matrix indices read by the diffusion tables of <see cref="Diffusion.Calculator"/> and by the flash, hydrate, phase-property and tuning calculations.
    /// </summary>
    public static class Id
    {
        /// <summary>Phase flag set when the phase has thermodynamic factors; it gates every diffusion table.</summary>
        public const int HasThermodynamicFactors = 5;
        /// <summary>Phase string holding the phase name.</summary>
        public const int PhaseName = 1;
        /// <summary>Phase flag read as "is liquid".</summary>
        public const int IsLiquid = 7;
        /// <summary>Phase flag read as "is vapour".</summary>
        public const int IsVapour = 2;
        /// <summary>Phase matrix of thermodynamic factors.</summary>
        public const int ThermodynamicFactors = 1;
        /// <summary>Phase matrix of Maxwell-Stefan diffusion coefficients, m²/s.</summary>
        public const int MaxwellStefanCoefficients = 2;
        /// <summary>Phase matrix of Fick diffusion coefficients, m²/s.</summary>
        public const int FickCoefficients = 3;
    }
}
