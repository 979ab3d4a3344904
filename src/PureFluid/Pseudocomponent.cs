namespace ThermoFAST.PureFluid
{
    /// <summary>
    /// A petroleum fraction of a <see cref="PseudocomponentSet"/>, described by its characterisation inputs and estimated
    /// properties.
    /// </summary>
    public class Pseudocomponent : Component
    {
        /// <summary>
        /// Creates the pseudocomponent (g/mol, K, MPa, mol/m³, J/mol, J/(mol·K), m³/mol; fractions as mole fractions).
        /// </summary>
        public Pseudocomponent(PseudocomponentSet set, string name, PseudocomponentType type, double moleFraction,
            double molarMass, double specificGravity, double carbonNumber, double boilingPoint, double tc, double pc,
            double acentric, double criticalDensity, double meltingPoint, double enthalpyOfFusion, string solidFormationName,
            double cpOfFusion, double volumeOfFusion, double paraffin, double isoParaffin, double naphthene, double aromatic)
            : base(set, name, false)
        {
            PseudocomponentType = type;
            MoleFraction = moleFraction;
            MolarMass = molarMass;
            SpecificGravity = specificGravity;
            PseudocomponentCarbonNumber = carbonNumber;
            BoilingPoint = boilingPoint;
            CriticalTemperature = tc;
            CriticalPressure = pc;
            AcentricFactor = acentric;
            CriticalDensity = criticalDensity;
            MeltingPoint = meltingPoint;
            EnthalpyOfFusion = enthalpyOfFusion;
            SolidFormationName = solidFormationName ?? "";
            DeltaCpOfFusion = cpOfFusion;
            DeltaVOfFusion = volumeOfFusion;
            ParaffinMoleFraction = paraffin;
            IsoParaffinMoleFraction = isoParaffin;
            NaphtheneMoleFraction = naphthene;
            AromaticMoleFraction = aromatic;
        }

        /// <summary>The characterisation type.</summary>
        public PseudocomponentType PseudocomponentType { get; }

        /// <summary>The mole fraction of the fraction in its oil.</summary>
        public double MoleFraction { get; }

        /// <summary>The specific gravity.</summary>
        public double SpecificGravity { get; }

        /// <summary>The (average) carbon number.</summary>
        public double PseudocomponentCarbonNumber { get; }

        /// <summary>The name of the solid formation model; never null.</summary>
        public string SolidFormationName { get; }

        /// <summary>The paraffin mole fraction.</summary>
        public double ParaffinMoleFraction { get; }

        /// <summary>The iso-paraffin mole fraction.</summary>
        public double IsoParaffinMoleFraction { get; }

        /// <summary>The naphthene mole fraction.</summary>
        public double NaphtheneMoleFraction { get; }

        /// <summary>The aromatic mole fraction.</summary>
        public double AromaticMoleFraction { get; }

        /// <summary>
        /// The 21 rows sent to the engine: 0 fraction, 1 MW, 2 SG·1000/1.001, 3 Tc, 4 Pc, 5 ω, 6 Dc, 7 Tb, 8 CN, 9–12 zero,
        /// 13 Tm, 14 ΔHfus, 15 ΔCpfus, 16 ΔVfus, 17–20 paraffin, iso-paraffin, naphthene and aromatic fractions.
        /// </summary>
        public double[] DllPropertyArray(double fraction)
        {
            return new[]
            {
                fraction, MolarMass, SpecificGravity * 1000.0 / 1.001, CriticalTemperature, CriticalPressure, AcentricFactor,
                CriticalDensity, BoilingPoint, PseudocomponentCarbonNumber, 0, 0, 0, 0,
                MeltingPoint, EnthalpyOfFusion, DeltaCpOfFusion, DeltaVOfFusion,
                ParaffinMoleFraction, IsoParaffinMoleFraction, NaphtheneMoleFraction, AromaticMoleFraction
            };
        }
    }
}
