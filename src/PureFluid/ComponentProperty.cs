namespace ThermoFAST.PureFluid
{
    /// <summary>
    /// Engine indices of the scalar component properties, as mapped by <see cref="Component.GetDefinitionProperty"/>.
    /// </summary>
    public enum ComponentProperty
    {
        /// <summary>Critical temperature, K.</summary>
        CriticalTemperature = 1,
        /// <summary>Critical pressure, MPa.</summary>
        CriticalPressure = 2,
        /// <summary>Critical molar density, mol/m³.</summary>
        CriticalMolarDensity = 3,
        /// <summary>Acentric factor.</summary>
        AcentricFactor = 4,
        /// <summary>Molar mass, g/mol.</summary>
        MolarMass = 5,
        /// <summary>Triple-point temperature, K.</summary>
        TriplePointTemperature = 7,
        /// <summary>Triple-point pressure, MPa.</summary>
        TriplePointPressure = 8,
        /// <summary>Normal boiling point, K.</summary>
        BoilingPoint = 9,
        /// <summary>Melting point, K.</summary>
        MeltingPoint = 10,
        /// <summary>Enthalpy of fusion, J/mol.</summary>
        EnthalpyOfFusion = 12,
        /// <summary>Heat capacity change on fusion, J/(mol·K).</summary>
        CpOfFusion = 13,
        /// <summary>Volume change on fusion, m³/mol.</summary>
        VolumeOfFusion = 14,
        /// <summary>Lennard-Jones ε/kB, K.</summary>
        LennardJonesEpsilonOverKb = 15,
        /// <summary>Lennard-Jones σ, nm.</summary>
        LennardJonesSigma = 16,
        /// <summary>Solid-solid transition 1 temperature, K.</summary>
        SubcriticalTransitionTemperature1 = 18,
        /// <summary>Solid-solid transition 1 enthalpy, J/mol.</summary>
        SubcriticalTransitionEnthalpy1 = 19,
        /// <summary>Solid-solid transition 2 temperature, K.</summary>
        SubcriticalTransitionTemperature2 = 20,
        /// <summary>Solid-solid transition 2 enthalpy, J/mol.</summary>
        SubcriticalTransitionEnthalpy2 = 21,
        /// <summary>Solid-solid transition 3 temperature, K.</summary>
        SubcriticalTransitionTemperature3 = 22,
        /// <summary>Solid-solid transition 3 enthalpy, J/mol.</summary>
        SubcriticalTransitionEnthalpy3 = 23,
        /// <summary>Solid-solid transition 4 temperature, K.</summary>
        SubcriticalTransitionTemperature4 = 24,
        /// <summary>Solid-solid transition 4 enthalpy, J/mol.</summary>
        SubcriticalTransitionEnthalpy4 = 25
    }
}
