/*
 * Holds the identity and pure-component property data that mixture calculations read from a
 * component, as an abstract base that derived types fill in. The name and the owning component set
 * combine into a unique name and an overridable display name, and display-name changes raise
 * PropertyChanged through DllOperation.Notify. Scalar properties start as NaN to mean undefined.
 * Array properties are kept as private copies and handed out as copies. Derived types set values
 * through protected setters and SetSolidSolidTransitions, and GetDefinitionProperty exposes many
 * of the scalars by integer index.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic;

namespace ThermoFAST.PureFluid {
    /// <summary>Component of PCP-SAFT mixture calculation; basic class</summary>
    public abstract class Component : INotifyPropertyChanged {
        /// <summary>
        /// Null means no custom display name is set, so DisplayName falls back to UniqueName.
        /// </summary>
        private string _displayName;

        /// <summary>PropertyChanged is triggered after display name change, etc.</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Reference to an object holding all properties of the component set this component was imported from, i.e. a pre-built component or an imported parameter file</summary>
        public IComponentSet<Component> ComponentSet { get; set; }

        /// <summary>
        /// Gives an empty string when there is no set, so CompositionToolTip then shows "Name ()".
        /// </summary>
        public virtual string ComponentSetName => ComponentSet?.Name ?? string.Empty;


        /// <summary>Equivalent to the normal 'ID' of a component, usual name of a 'normal' compound</summary>
        public string Name { get; }

        /// <summary>
        /// Reads ComponentSet.TypeIndexSuffix directly rather than the virtual TypeIndexSuffix
        /// property, so overriding that property does not change the unique name. Example: name
        /// "Methane" with suffix "[A]" gives "Methane [A]", and an empty suffix gives just
        /// "Methane".
        /// </summary>
        public string UniqueName => ComponentSet != null && ComponentSet.TypeIndexSuffix != "" ?
            Name + " " + ComponentSet.TypeIndexSuffix : Name;

        public string DisplayName {
            get => _displayName ?? UniqueName;
            // Setting this to null or the same value as UniqueName removes the custom display name
            set {
                // Storing null instead of a copy of UniqueName keeps the display name following
                // UniqueName if ComponentSet is later replaced. The event is raised even when the
                // value did not change.
                _displayName = value == UniqueName ? null : value;
                OnPropertyChanged(nameof(DisplayName));
            }
        }

        /// <summary>Tells whether this component type is qualified to build structure I clathrate hydrates</summary>
        public virtual bool IsHydrateFormer { get; }

        /// <summary>
        /// The hydrogen flags build on each other: IsPureSpinHydrogen derives from ortho/para and
        /// IsHydrogen derives from pure or mixed spin, so overriding only a base flag also updates
        /// the derived ones unless those are overridden too.
        /// </summary>
        public virtual bool IsMixedSpinHydrogen => false;
        public virtual bool IsOrthohydrogen => false;
        public virtual bool IsParahydrogen => false;
        public virtual bool IsPureSpinHydrogen => IsOrthohydrogen || IsParahydrogen;
        public virtual bool IsHydrogen => IsPureSpinHydrogen || IsMixedSpinHydrogen;

        public virtual bool IsWater => false;

        /// <summary>Usual off chemical family (normal, aromatic, naphtenic...) and associated theory (simplified PC-PSAFT, NA fractions...) applied for the component</summary>
        public virtual string ComponentType => "";

        /// <summary>The suffix added to the name of the component to generate a unique ID for dictionaries, &lt;empty string&gt; if not available, on examples:
        /// " [&lt;User input&gt;]" (custom pseudocomponents) and " (&lt;Parameter file name&lt;)" (imported parameter files)</summary>
        public virtual string TypeIndexSuffix => ComponentSet?.TypeIndexSuffix ?? "";

        /// <summary>
        /// Defaults to one, and derived types may override it.
        /// </summary>
        public virtual int DllComponentCount => 1;

        /// <summary>
        /// Both accessors copy with ToArray, so callers cannot change the stored array and later
        /// edits to an assigned array do not leak in. Null stays null in both directions. The three
        /// array properties below follow the same pattern.
        /// </summary>
        public double[] AntoineCoefficients {
            get => antoineCoefficients?.ToArray();
            protected set => antoineCoefficients = value?.ToArray();
        }

        public double[] SolidSolidTransitionTemperatures {
            get => solidSolidTransitionTemperatures?.ToArray();
            protected set => solidSolidTransitionTemperatures = value?.ToArray();
        }

        public double[] SolidSolidTransitionEnthalpies {
            get => solidSolidTransitionEnthalpies?.ToArray();
            protected set => solidSolidTransitionEnthalpies = value?.ToArray();
        }

        public int? CarbonCount { get; protected set; }
        public int? HydrogenCount { get; protected set; }

        public double[] PolynomialHeatCapacityCoefficients {
            get => polynomialHeatCapacityCoefficients?.ToArray();
            protected set => polynomialHeatCapacityCoefficients = value?.ToArray();
        }

        /// <summary>
        /// Builds four lines of text in which any undefined value shows as "-". Molar mass uses the
        /// invariant culture, so 16.04 always prints as "16.04 g/mol" whatever the user's locale.
        /// </summary>
        public string CompositionToolTip {
            get {
                // Make these strings for nice formatting and to handle undefined values
                string molarMass = double.IsNaN(MolarMass) ? "-" : MolarMass.ToString("G", CultureInfo.InvariantCulture) + " g/mol";
                string formula = string.IsNullOrWhiteSpace(ChemicalFormula) ? "-" : ChemicalFormula;
                string casNumber = string.IsNullOrWhiteSpace(CasRegistryNumber) ? "-" : CasRegistryNumber;
                return $"{Name} ({ComponentSetName}){Environment.NewLine}" +
                    $"Molar mass: {molarMass}{Environment.NewLine}" +
                    $"Formula: {formula}{Environment.NewLine}" +
                    $"CAS RN: {casNumber}";
            }
        }

        /// <summary>
        /// Starts empty rather than null, so callers can enumerate it without a null check unless a
        /// derived type assigns null.
        /// </summary>
        public IReadOnlyList<string> Synonyms { get; protected set; } = Array.Empty<string>();

        /// <summary>
        /// NaN marks a value the component does not define. CompositionToolTip tests for it, and
        /// GetDefinitionProperty passes it through unchanged.
        /// </summary>
        public double MolarMass { get; protected set; } = double.NaN;
        public double CriticalTemperature { get; protected set; } = double.NaN;
        public double CriticalPressure { get; protected set; } = double.NaN;
        public double CriticalDensity { get; protected set; } = double.NaN;
        public double AcentricFactor { get; protected set; } = double.NaN;
        public double BoilingPoint { get; protected set; } = double.NaN;
        public double StandardEnthalpyOfVaporization { get; protected set; } = double.NaN;
        public double TriplePointTemperature { get; protected set; } = double.NaN;
        public double TriplePointPressure { get; protected set; } = double.NaN;
        public double MeltingPoint { get; protected set; } = double.NaN;
        public double LowerHeatingValue { get; protected set; } = double.NaN;
        public double EnthalpyOfFusion { get; protected set; } = double.NaN;
        public double DeltaCpOfFusion { get; protected set; } = double.NaN;
        public double DeltaVOfFusion { get; protected set; } = double.NaN;
        public double TemperatureSS1 { get; protected set; } = double.NaN;
        public double TemperatureSS2 { get; protected set; } = double.NaN;
        public double TemperatureSS3 { get; protected set; } = double.NaN;
        public double TemperatureSS4 { get; protected set; } = double.NaN;
        public double EnthalpySS1 { get; protected set; } = double.NaN;
        public double EnthalpySS2 { get; protected set; } = double.NaN;
        public double EnthalpySS3 { get; protected set; } = double.NaN;
        public double EnthalpySS4 { get; protected set; } = double.NaN;
        public double DeltaCpSS1 { get; protected set; } = double.NaN;
        public double DeltaCpSS2 { get; protected set; } = double.NaN;
        public double DeltaCpSS3 { get; protected set; } = double.NaN;
        public double DeltaCpSS4 { get; protected set; } = double.NaN;
        public double DeltaVSS1 { get; protected set; } = double.NaN;
        public double DeltaVSS2 { get; protected set; } = double.NaN;
        public double DeltaVSS3 { get; protected set; } = double.NaN;
        public double DeltaVSS4 { get; protected set; } = double.NaN;
        public double PressureSS1 { get; protected set; } = double.NaN;
        public double PressureSS2 { get; protected set; } = double.NaN;
        public double PressureSS3 { get; protected set; } = double.NaN;
        public double PressureSS4 { get; protected set; } = double.NaN;
        public double LennardJonesEpsilonOnKb { get; protected set; } = double.NaN;
        public double LennardJonesSigma { get; protected set; } = double.NaN;
        /// <summary>
        /// Unlike the numeric properties, these strings are publicly settable. An empty or
        /// whitespace value is treated as unknown by CompositionToolTip.
        /// </summary>
        public string ChemicalFormula { get; set; } = "";
        public string IupacName { get; set; } = "";
        public string CasRegistryNumber { get; set; } = "";
        public string SmilesFormula { get; set; } = "";
        public string CarbonNumber { get; set; } = "";
        public string HydrogenNumber { get; set; } = "";

        /// <summary>
        /// Starting with empty arrays makes the getters return empty copies rather than null until
        /// something assigns null.
        /// </summary>
        private double[] antoineCoefficients = { };
        private double[] solidSolidTransitionTemperatures = { };
        private double[] solidSolidTransitionEnthalpies = { };
        private double[] polynomialHeatCapacityCoefficients = { };


        /// <summary>
        /// IsHydrateFormer is get-only, so this constructor is its only place of assignment,
        /// although a derived type may override the virtual getter.
        /// </summary>
        public Component(IComponentSet<Component> componentSet, string name, bool isHydrateFormer) {
            ComponentSet = componentSet;
            Name = name;
            IsHydrateFormer = isHydrateFormer;
        }


        /// <summary>
        /// Returns NaN for any index that is not listed, including 17. Indices 5 and 6 both return
        /// MolarMass. Indices 18 to 25 alternate temperature and enthalpy per transition, so 22
        /// gives TemperatureSS3 and 23 gives EnthalpySS3. The DeltaCpSS, DeltaVSS and PressureSS
        /// values have no index here.
        /// </summary>
        public double GetDefinitionProperty(int propertyIndex) {
            switch(propertyIndex) {
                case 1: return CriticalTemperature;
                case 2: return CriticalPressure;
                case 3: return CriticalDensity;
                case 4: return AcentricFactor;
                case 5: return MolarMass;
                case 6: return MolarMass;
                case 7: return TriplePointTemperature;
                case 8: return TriplePointPressure;
                case 9: return BoilingPoint;
                case 10: return MeltingPoint;
                case 11: return LowerHeatingValue;
                case 12: return EnthalpyOfFusion;
                case 13: return DeltaCpOfFusion;
                case 14: return DeltaVOfFusion;
                case 18: return TemperatureSS1;
                case 19: return EnthalpySS1;
                case 20: return TemperatureSS2;
                case 21: return EnthalpySS2;
                case 22: return TemperatureSS3;
                case 23: return EnthalpySS3;
                case 24: return TemperatureSS4;
                case 25: return EnthalpySS4;
                case 15: return LennardJonesEpsilonOnKb;
                case 16: return LennardJonesSigma;
            }
            return double.NaN;
        }

        protected static double ValueOrNaN(double? value) => value.GetValueOrDefault(double.NaN);

        /// <summary>
        /// A null or empty input yields the shared empty array, and any other input yields a new
        /// copy.
        /// </summary>
        protected static double[] CloneArray(IReadOnlyList<double> values) =>
            values == null || values.Count == 0 ? Array.Empty<double>() : values.ToArray();

        private static double ExtractValueOrNaN(IReadOnlyList<double> values, int index) {
            // An index past the end of the list, or a null list, yields NaN, which is how fewer
            // than four transitions leave the higher numbered slots undefined.
            if(values == null || index >= values.Count) {
                return double.NaN;
            }

            var value = values[index];
            return double.IsNaN(value) ? double.NaN : value;
        }

        /// <summary>
        /// The two lists are handled independently and may differ in length. The full lists are
        /// kept in the array properties, but only the first four entries of each are mirrored into
        /// the numbered properties. Example: temperatures [100, 200] give TemperatureSS1 = 100,
        /// TemperatureSS2 = 200, and NaN for SS3 and SS4.
        /// </summary>
        protected void SetSolidSolidTransitions(IReadOnlyList<double> temperatures, IReadOnlyList<double> enthalpies) {
            SolidSolidTransitionTemperatures = CloneArray(temperatures);
            SolidSolidTransitionEnthalpies = CloneArray(enthalpies);

            TemperatureSS1 = ExtractValueOrNaN(temperatures, 0);
            TemperatureSS2 = ExtractValueOrNaN(temperatures, 1);
            TemperatureSS3 = ExtractValueOrNaN(temperatures, 2);
            TemperatureSS4 = ExtractValueOrNaN(temperatures, 3);

            EnthalpySS1 = ExtractValueOrNaN(enthalpies, 0);
            EnthalpySS2 = ExtractValueOrNaN(enthalpies, 1);
            EnthalpySS3 = ExtractValueOrNaN(enthalpies, 2);
            EnthalpySS4 = ExtractValueOrNaN(enthalpies, 3);
        }

        /// <summary>
        /// Returns Name rather than DisplayName or UniqueName.
        /// </summary>
        public override string ToString() => Name;


        protected void OnPropertyChanged(string name) {
            // The handler call is wrapped in a delegate and passed to DllOperation.Notify instead
            // of being invoked here directly.
            DllOperation.Notify(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
        }
    }
}
