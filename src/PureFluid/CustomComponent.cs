using System;
using System.Collections.Generic;
using ThermoFAST.Serialization;

namespace ThermoFAST.PureFluid
{
    /// <summary>
    /// A user-defined component of a <see cref="CustomComponentSet"/>, described by its critical, triple-point, fusion and
    /// solid-solid transition data and a 7-coefficient ideal-gas heat capacity polynomial.
    /// </summary>
    public class CustomComponent : Component
    {
        /// <summary>
        /// Creates the component (g/mol, K, MPa, J/mol, J/(mol·K), m³/mol); NaN marks a value that is not known.
        /// </summary>
        public CustomComponent(CustomComponentSet set, string name, double molarMass, double tc, double pc, double acentric,
            double tt, double pt, double hfus, double cpfus, double vfus, double tt1, double h1, double tt2, double h2,
            double tt3, double h3, double tt4, double h4, double[] cp)
            : base(set, name, false)
        {
            MolarMass = molarMass;
            CriticalTemperature = tc;
            CriticalPressure = pc;
            AcentricFactor = acentric;
            TriplePointTemperature = tt;
            TriplePointPressure = pt;
            EnthalpyOfFusion = hfus;
            DeltaCpOfFusion = cpfus;
            DeltaVOfFusion = vfus;
            SetSolidSolidTransitions(new[] { tt1, tt2, tt3, tt4 }, new[] { h1, h2, h3, h4 });
            PolynomialHeatCapacityCoefficients = cp;
        }

        /// <summary>The property indices a custom component may set beyond <see cref="DllPropertyArray"/> (none).</summary>
        public static IEnumerable<int> OptionalPropertyIndices { get; } = Array.Empty<int>();

        /// <summary>The value of an optional property; NaN means unset.</summary>
        public double GetOptionalProperty(int propertyIndex) => double.NaN;

        /// <summary>
        /// The 17 rows sent to the engine: MW, Tc, Pc, ω, Ttp, ptp, ΔHfus, ΔCpfus, ΔVfus, then (T, ΔH) of transitions 1–4.
        /// </summary>
        public double[] DllPropertyArray()
        {
            return new[]
            {
                MolarMass, CriticalTemperature, CriticalPressure, AcentricFactor,
                TriplePointTemperature, TriplePointPressure, EnthalpyOfFusion, DeltaCpOfFusion, DeltaVOfFusion,
                TemperatureSS1, EnthalpySS1, TemperatureSS2, EnthalpySS2,
                TemperatureSS3, EnthalpySS3, TemperatureSS4, EnthalpySS4
            };
        }

        /// <summary>
        /// Builds a component of <paramref name="set"/> from a saved record; false for a missing record, a blank name or
        /// more than four transitions.
        /// </summary>
        internal static bool TryFromDto(CustomComponentSet set, CustomComponentDto dto, out CustomComponent component)
        {
            component = null;
            if (dto == null || string.IsNullOrWhiteSpace(dto.Name)
                || dto.TransitionTemperatures?.Length > 4 || dto.TransitionEnthalpies?.Length > 4)
            {
                return false;
            }

            double Transition(double[] values, int index) => values != null && index < values.Length ? values[index] : double.NaN;
            var t = dto.TransitionTemperatures;
            var h = dto.TransitionEnthalpies;
            component = new CustomComponent(set, dto.Name, dto.MolarMass, dto.CriticalTemperature, dto.CriticalPressure,
                dto.AcentricFactor, dto.TriplePointTemperature, dto.TriplePointPressure, dto.EnthalpyOfFusion, dto.CpOfFusion,
                dto.VolumeOfFusion, Transition(t, 0), Transition(h, 0), Transition(t, 1), Transition(h, 1),
                Transition(t, 2), Transition(h, 2), Transition(t, 3), Transition(h, 3), dto.HeatCapacityCoefficients);
            return true;
        }

        /// <summary>The saved record of this component.</summary>
        internal CustomComponentDto ToDto()
        {
            return new CustomComponentDto
            {
                Name = Name,
                MolarMass = MolarMass,
                CriticalTemperature = CriticalTemperature,
                CriticalPressure = CriticalPressure,
                AcentricFactor = AcentricFactor,
                TriplePointTemperature = TriplePointTemperature,
                TriplePointPressure = TriplePointPressure,
                EnthalpyOfFusion = EnthalpyOfFusion,
                CpOfFusion = DeltaCpOfFusion,
                VolumeOfFusion = DeltaVOfFusion,
                TransitionTemperatures = new[] { TemperatureSS1, TemperatureSS2, TemperatureSS3, TemperatureSS4 },
                TransitionEnthalpies = new[] { EnthalpySS1, EnthalpySS2, EnthalpySS3, EnthalpySS4 },
                HeatCapacityCoefficients = PolynomialHeatCapacityCoefficients
            };
        }
    }
}
