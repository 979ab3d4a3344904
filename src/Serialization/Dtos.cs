using System.Collections.Generic;

namespace ThermoFAST.Serialization
{
    /// <summary>
    /// One binary interaction parameter pair: component Names in a set file, aliases in a mixture file.
    /// </summary>
    public class BipDto
    {
        /// <summary>The first component.</summary>
        public string Component1 { get; set; }
        /// <summary>The second component.</summary>
        public string Component2 { get; set; }
        /// <summary>The constant coefficient.</summary>
        public double C0 { get; set; }
        /// <summary>The coefficient of T.</summary>
        public double CT { get; set; }
        /// <summary>The coefficient of T².</summary>
        public double CT2 { get; set; }
        /// <summary>The coefficient of 1/T.</summary>
        public double CInvT { get; set; }
        /// <summary>The lower temperature limit in K (0 = none).</summary>
        public double Tmin { get; set; }
        /// <summary>The upper temperature limit in K (0 = none).</summary>
        public double Tmax { get; set; }
    }

    /// <summary>One row of a saved mixture.</summary>
    public class MixtureComponentDto
    {
        /// <summary>The component Name in its set.</summary>
        public string Name { get; set; }
        /// <summary>The set name; null means built-in.</summary>
        public string ComponentSet { get; set; }
        /// <summary>The alias; null means the name.</summary>
        public string Alias { get; set; }
        /// <summary>The molar amount.</summary>
        public double Weight { get; set; }
        /// <summary>Whether the component may form a solid.</summary>
        public bool CanFormSolid { get; set; }
    }

    /// <summary>A saved mixture file (Custom Fluids/&lt;name&gt;.json).</summary>
    public class MixtureFileDto
    {
        /// <summary>The rows, with molar amounts.</summary>
        public List<MixtureComponentDto> Components { get; set; }
        /// <summary>Cubic VLE BIP overrides by alias; null if none.</summary>
        public List<BipDto> CubicBipVleOverrides { get; set; }
        /// <summary>Cubic SFE BIP overrides by alias; null if none.</summary>
        public List<BipDto> CubicBipSfeOverrides { get; set; }
        /// <summary>Ideal heat capacity overrides by alias; null if none.</summary>
        public Dictionary<string, IdealHeatCapacityOverride> IdealHeatCapacityOverrides { get; set; }
    }

    /// <summary>A custom component set file (Custom Component Sets/&lt;set&gt;.json).</summary>
    public class CustomComponentSetDto
    {
        /// <summary>The components.</summary>
        public List<CustomComponentDto> Components { get; set; }
        /// <summary>Cubic VLE BIPs by component Name; null means no pairs.</summary>
        public List<BipDto> CubicBipVle { get; set; }
        /// <summary>Cubic SFE BIPs by component Name; null means no pairs.</summary>
        public List<BipDto> CubicBipSfe { get; set; }
    }

    /// <summary>One custom component (units: g/mol, K, MPa, J/mol, J/(mol·K), m³/mol).</summary>
    public class CustomComponentDto
    {
        /// <summary>The name, unique in its set ignoring case.</summary>
        public string Name { get; set; }
        /// <summary>Molar mass.</summary>
        public double MolarMass { get; set; }
        /// <summary>Critical temperature.</summary>
        public double CriticalTemperature { get; set; }
        /// <summary>Critical pressure.</summary>
        public double CriticalPressure { get; set; }
        /// <summary>Acentric factor.</summary>
        public double AcentricFactor { get; set; }
        /// <summary>Triple-point temperature.</summary>
        public double TriplePointTemperature { get; set; }
        /// <summary>Triple-point pressure.</summary>
        public double TriplePointPressure { get; set; }
        /// <summary>Enthalpy of fusion.</summary>
        public double EnthalpyOfFusion { get; set; }
        /// <summary>Heat capacity change on fusion.</summary>
        public double CpOfFusion { get; set; }
        /// <summary>Volume change on fusion.</summary>
        public double VolumeOfFusion { get; set; }
        /// <summary>Solid-solid transition temperatures (up to 4).</summary>
        public double[] TransitionTemperatures { get; set; }
        /// <summary>Solid-solid transition enthalpies (up to 4).</summary>
        public double[] TransitionEnthalpies { get; set; }
        /// <summary>The 7 ideal-gas heat capacity polynomial coefficients.</summary>
        public double[] HeatCapacityCoefficients { get; set; }
    }
}
