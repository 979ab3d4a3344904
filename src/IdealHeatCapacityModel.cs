namespace ThermoFAST
{
    /// <summary>
    /// The ideal-gas heat capacity model of a component (component parameter 5).
    /// </summary>
    public enum IdealHeatCapacityModel
    {
        /// <summary>The 7-coefficient polynomial.</summary>
        Polynomial = 1,
        /// <summary>The reference Helmholtz ideal-gas terms.</summary>
        Reference = 2,
        /// <summary>The GERG hyperbolic terms.</summary>
        Gerg = 3
    }

    /// <summary>
    /// The kind of one term of the reference ideal-gas expression, stored as a number in the reference vector; unfilled
    /// slots hold 0.
    /// </summary>
    public enum IdealReferenceTermType
    {
        /// <summary>An empty slot.</summary>
        Unused = 0,
        /// <summary>A logarithmic term.</summary>
        Logarithmic = 1,
        /// <summary>A power term.</summary>
        Power = 2,
        /// <summary>A Planck–Einstein term.</summary>
        PlanckEinstein = 3
    }
}
