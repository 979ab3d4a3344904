namespace ThermoFAST.Dll
{
    /// <summary>
    /// Phase flag, string and matrix indices read by the diffusion tables of <see cref="Diffusion.Calculator"/>.
    /// </summary>
    public static class Id
    {
        /// <summary>Phase flag that gates every diffusion table.</summary>
        public const int portion = 5;
        /// <summary>Phase string holding the phase name.</summary>
        public const int names = 1;
        /// <summary>Phase flag read as "is liquid".</summary>
        public const int gas = 7;
        /// <summary>Phase flag read as "is vapour".</summary>
        public const int hydrate = 2;
        /// <summary>Phase matrix of thermodynamic factors.</summary>
        public const int gamma_ij = 1;
        /// <summary>Phase matrix of Maxwell-Stefan diffusion coefficients, m²/s.</summary>
        public const int d_coefficient = 2;
        /// <summary>Phase matrix of Fick diffusion coefficients, m²/s.</summary>
        public const int fickians = 3;
    }
}
