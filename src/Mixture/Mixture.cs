using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using ThermoFAST.Bip;
using ThermoFAST.ComponentAttributes;
using ThermoFAST.Dll;
using ThermoFAST.Message;
using ThermoFAST.Physical;
using ThermoFAST.PureFluid;
using ThermoFAST.Serialization;

namespace ThermoFAST.Mixture
{
    /// <summary>
    /// The user's mixture: its rows in user order, their weights in the user's composition unit, the user's component
    /// and binary overrides, and the feed sent to the engine.
    /// </summary>
    public class Mixture
    {
        internal readonly TFCalculator calculator;

        private Dictionary<MixtureComponent, ComponentAttributeSnapshot> baselineAttributes;
        private Dictionary<MixtureComponent, ComponentAttributeSnapshot> resolvedAttributes;
        private ComponentAttributeInputs attributeInputs;
        private bool aliasAdded;

        /// <summary>The rows in user order.</summary>
        public ObservableCollection<MixtureComponent> Items { get; } = new NativeObservableCollection<MixtureComponent>();

        /// <summary>The number of rows.</summary>
        public int Count => Items.Count;

        /// <summary>The aliases in row order.</summary>
        public List<string> ComponentNames => Items.Select(row => row.Alias).ToList();

        /// <summary>The unit the weights are held in.</summary>
        public Unit CompositionUnit { get; private set; }

        /// <summary>Property overrides by alias, then by property index.</summary>
        public Dictionary<string, Dictionary<int, ComponentPropertyOverride>> ComponentPropertyOverrides { get; } =
            new Dictionary<string, Dictionary<int, ComponentPropertyOverride>>();

        /// <summary>Flag overrides by alias, then by flag index.</summary>
        public Dictionary<string, Dictionary<int, ComponentFlagOverride>> ComponentFlagOverrides { get; } =
            new Dictionary<string, Dictionary<int, ComponentFlagOverride>>();

        /// <summary>Ideal-gas heat capacity overrides by alias.</summary>
        public Dictionary<string, IdealHeatCapacityOverride> IdealHeatCapacityOverrides { get; } =
            new Dictionary<string, IdealHeatCapacityOverride>();

        /// <summary>Cubic vapour-liquid binary interaction parameters.</summary>
        public BipTable CubicBipVle { get; }

        /// <summary>Cubic solid-fluid binary interaction parameters.</summary>
        public BipTable CubicBipSfe { get; }

        /// <summary>The component properties of the rows, filled by PopulateComponentTables.</summary>
        public ComponentPropertyTable ComponentPropertyTable { get; }

        /// <summary>One row per component flag 1..4, filled by PopulateComponentTables.</summary>
        public ObservableCollection<ComponentFlagRow> ComponentFlagRows { get; } = new NativeObservableCollection<ComponentFlagRow>();

        /// <summary>The ideal-gas heat capacity polynomials of the rows, filled by PopulateComponentTables.</summary>
        public PolynomialHeatCapacityTable PolynomialHeatCapacityTable { get; }

        /// <summary>
        /// The property rows of the component table, following the engine's property numbering.
        /// </summary>
        private static readonly List<(int, Unit)> PropertyRows = new List<(int, Unit)>
        {
            (1, Unit.Kelvin), (2, Unit.Megapascals), (3, Unit.MolesPerCubicMetre), (4, Unit.DimensionlessOne),
            (5, Unit.GramsPerMole), (7, Unit.Kelvin), (8, Unit.Megapascals), (9, Unit.Kelvin), (10, Unit.Kelvin),
            (12, Unit.JoulesPerMole), (13, Unit.JoulesPerMolePerKelvin), (14, Unit.CubicMetresPerMole),
            (15, Unit.Kelvin), (16, Unit.Nanometres),
            (18, Unit.Kelvin), (19, Unit.JoulesPerMole), (20, Unit.Kelvin), (21, Unit.JoulesPerMole),
            (22, Unit.Kelvin), (23, Unit.JoulesPerMole), (24, Unit.Kelvin), (25, Unit.JoulesPerMole)
        };

        /// <summary>Creates an empty mixture in the calculator's composition unit.</summary>
        public Mixture(TFCalculator calculator)
        {
            this.calculator = calculator;
            CompositionUnit = calculator.UserUnits.CompositionUnit;
            CubicBipVle = new BipTable(calculator, ThermoFAST.Enum.BipType.CubicVle);
            CubicBipSfe = new BipTable(calculator, ThermoFAST.Enum.BipType.CubicSfe);
            ComponentPropertyTable = new ComponentPropertyTable(calculator);
            PolynomialHeatCapacityTable = new PolynomialHeatCapacityTable(calculator);
        }

        #region Queries

        /// <summary>The weights as mole fractions in row order (zeros when they sum to nothing).</summary>
        public double[] MolarFractions => Fractions(UnitType.MolarComposition);

        /// <summary>The weights as mass fractions in row order (zeros when they sum to nothing).</summary>
        public double[] MassFractions => Fractions(UnitType.MassComposition);

        /// <summary>The mixture molar mass in g/mol.</summary>
        public double MolarMass
        {
            get
            {
                var x = MolarFractions;
                double sum = 0;
                for (int i = 0; i < Count; i++)
                    sum += x[i] * Items[i].MolarMass;
                return sum;
            }
        }

        /// <summary>The sum of the weights.</summary>
        public double TotalWeight => Items.Sum(row => row.Weight);

        /// <summary>
        /// True when there is at least one row, every weight is finite and not negative and the total is positive;
        /// otherwise InvalidMixture is queued.
        /// </summary>
        public bool IsValid
        {
            get
            {
                bool valid = Count > 0 && Items.All(row => double.IsFinite(row.Weight) && row.Weight >= 0) && TotalWeight > 0;
                if (!valid)
                    calculator.Messages.Enqueue(new InvalidMixture());
                return valid;
            }
        }

        /// <summary>True when a row holds water.</summary>
        public bool ContainsWater => IndexWater >= 0;

        /// <summary>The position of the water row, or -1.</summary>
        public int IndexWater
        {
            get
            {
                for (int i = 0; i < Count; i++)
                    if (Items[i].FluidComponent.IsWater)
                        return i;
                return -1;
            }
        }

        /// <summary>True when a row holds any form of hydrogen.</summary>
        public bool ContainsHydrogen => Items.Any(row => row.FluidComponent.IsHydrogen);

        /// <summary>The row in the last feed slot, which the Fick tables leave out; null when empty.</summary>
        public MixtureComponent Solvent => Items.OrderBy(row => row.DllIndex).LastOrDefault();

        /// <summary>The weight of the row holding the component; 0 when absent.</summary>
        public double ComponentWeight(Component component)
        {
            return GetComponent(component)?.Weight ?? 0.0;
        }

        /// <summary>The row holding the component, or null.</summary>
        public MixtureComponent GetComponent(Component component)
        {
            return component == null ? null : Items.FirstOrDefault(row => row.FluidComponent == component);
        }

        /// <summary>
        /// The baseline (before user overrides) or resolved attributes of a row from the last feed; null when none were
        /// captured or the inputs changed since.
        /// </summary>
        internal ComponentAttributeSnapshot GetComponentAttributes(MixtureComponent row, bool baseline)
        {
            var snapshots = baseline ? baselineAttributes : resolvedAttributes;
            if (snapshots == null || attributeInputs == null || !attributeInputs.Matches(this))
                return null;
            return snapshots.TryGetValue(row, out var snapshot) ? snapshot : null;
        }

        /// <summary>
        /// Maps alias pairs to (Index, Index) row keys with the lower position first; false for an unknown alias or a
        /// self-pair.
        /// </summary>
        internal static bool TryResolveBinaryPairs(IEnumerable<(string, string)> aliases, IList<MixtureComponent> rows,
            out IReadOnlyList<(int, int)> pairs)
        {
            var result = new List<(int, int)>();
            pairs = result;
            foreach (var (alias1, alias2) in aliases)
            {
                var row1 = rows.FirstOrDefault(row => row.Alias == alias1);
                var row2 = rows.FirstOrDefault(row => row.Alias == alias2);
                if (row1 == null || row2 == null || row1 == row2)
                    return false;
                result.Add((Math.Min(row1.Index, row2.Index), Math.Max(row1.Index, row2.Index)));
            }
            return true;
        }

        #endregion
        #region Editing

        /// <summary>Adds an existing row.</summary>
        public void AddComponent(MixtureComponent component)
        {
            component.OwningMixture = this;
            Items.Add(component);
        }

        /// <summary>
        /// Adds a row for the component. With checkForDuplicates, an alias already in use gets the component's unique
        /// name (and a number if needed), and CompleteAdding then warns once.
        /// </summary>
        public void AddComponent(Component component, double weight, bool checkForDuplicates)
        {
            string alias = component.Name;
            if (checkForDuplicates && Items.Any(row => row.Alias == alias))
            {
                alias = component.UniqueName;
                for (int n = 2; Items.Any(row => row.Alias == alias); n++)
                    alias = $"{component.UniqueName} ({n})";
                aliasAdded = true;
            }
            // Solids are allowed for built-ins (the engine holds their data) and for components with solid data.
            bool canFormSolid = component is BuiltinComponent
                || !double.IsNaN(component.TriplePointTemperature) || !double.IsNaN(component.MeltingPoint);
            AddComponent(new MixtureComponent(component, alias, weight, canFormSolid));
        }

        /// <summary>Closes a batch of additions: numbers the rows and gives the alias warning.</summary>
        public void CompleteAdding()
        {
            for (int i = 0; i < Count; i++)
                Items[i].Index = i;
            if (aliasAdded && calculator.ShowComponentAliasWarning)
                calculator.Messages.Enqueue(new AddingMixtureComponentAlias());
            aliasAdded = false;
        }

        /// <summary>Removes the rows only.</summary>
        public void ClearComponents()
        {
            Items.Clear();
        }

        /// <summary>Removes the rows and the BIP tables; the user's override dictionaries stay.</summary>
        public void Clear()
        {
            Items.Clear();
            CubicBipVle.Clear();
            CubicBipSfe.Clear();
            InvalidateResolvedAttributes();
        }

        /// <summary>
        /// Swaps each row's component for its replacement (a null replacement removes the row), gives a row still on its
        /// default alias the replacement's name (re-keying its alias-keyed overrides) and re-keys the BIP overrides; true
        /// if anything changed.
        /// </summary>
        public bool ReplaceCustomComponents(IDictionary<Component, Component> replacements)
        {
            bool changed = false;
            for (int i = Count - 1; i >= 0; i--)
            {
                var row = Items[i];
                if (!replacements.TryGetValue(row.FluidComponent, out var replacement) || replacement == row.FluidComponent)
                    continue;
                if (replacement == null)
                    Items.RemoveAt(i);
                else
                {
                    if (row.Alias == row.DefaultAlias)
                    {
                        MoveOverride(ComponentPropertyOverrides, row.Alias, replacement.Name);
                        MoveOverride(ComponentFlagOverrides, row.Alias, replacement.Name);
                        MoveOverride(IdealHeatCapacityOverrides, row.Alias, replacement.Name);
                        row.Alias = row.DefaultAlias = replacement.Name;
                    }
                    row.FluidComponent = replacement;
                }
                changed = true;
            }
            foreach (var table in new[] { CubicBipVle, CubicBipSfe })
            {
                foreach (var pair in table.Overrides.ToList())
                {
                    var (first, second) = pair.Key;
                    bool firstMapped = replacements.TryGetValue(first, out var newFirst);
                    bool secondMapped = replacements.TryGetValue(second, out var newSecond);
                    if (!firstMapped && !secondMapped)
                        continue;
                    table.Overrides.Remove(pair.Key);
                    newFirst = firstMapped ? newFirst : first;
                    newSecond = secondMapped ? newSecond : second;
                    if (newFirst != null && newSecond != null)
                        table.Overrides[(newFirst, newSecond)] = pair.Value;
                    changed = true;
                }
            }
            if (changed)
                CompleteAdding();
            return changed;
        }

        /// <summary>Moves an alias-keyed override, if there is one, to the new alias.</summary>
        private static void MoveOverride<T>(Dictionary<string, T> overrides, string alias, string newAlias)
        {
            if (overrides.Remove(alias, out var value))
                overrides[newAlias] = value;
        }

        /// <summary>Follows the unit set's composition unit, converting the weights on a molar/mass change.</summary>
        public void UpdateUnits(UnitSet unitSet)
        {
            var unit = unitSet.CompositionUnit;
            if (CompositionUnit != null && unit.Type != CompositionUnit.Type)
                SetWeights(ConvertWeights(CompositionUnit.Type, unit.Type));
            CompositionUnit = unit;
        }

        /// <summary>Converts weights that were just loaded as molar amounts into the composition unit's basis.</summary>
        public void ConvertLoadedMolarWeightsToDisplayBasis()
        {
            if (CompositionUnit.Type != UnitType.MolarComposition)
                SetWeights(ConvertWeights(UnitType.MolarComposition, CompositionUnit.Type));
        }

        #endregion
        #region Files

        /// <summary>
        /// Replaces the mixture with a saved one (.json, or legacy .txt); on failure queues messages and returns false.
        /// </summary>
        public bool TryLoad(string path)
        {
            MixtureFileDto file = null;
            var dtos = new List<MixtureComponentDto>();
            try
            {
                if (string.Equals(Path.GetExtension(path), ".txt", StringComparison.OrdinalIgnoreCase))
                {
                    foreach (var line in File.ReadAllLines(path).Skip(1).Where(line => !string.IsNullOrWhiteSpace(line)))
                    {
                        // Columns: name, molar weight, can form solid, set name.
                        var columns = line.Split('\t');
                        if (columns.Length != 4)
                        {
                            calculator.Messages.Enqueue(new SavedMixtureFormatInvalid(path));
                            return false;
                        }
                        double.TryParse(columns[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double weight);
                        bool.TryParse(columns[2], out bool canFormSolid);
                        dtos.Add(new MixtureComponentDto { Name = columns[0], Weight = weight, CanFormSolid = canFormSolid, ComponentSet = columns[3] });
                    }
                }
                else if (JsonHelpers.TryDeserialize(File.ReadAllText(path), out file) && file.Components != null)
                {
                    dtos = file.Components;
                }
                else
                {
                    calculator.Messages.Enqueue(new SavedMixtureFormatInvalid(path));
                    return false;
                }
            }
            catch (IOException exception)
            {
                calculator.Messages.Enqueue(new DataFileReadError(path, exception.Message));
                return false;
            }

            var rows = new List<MixtureComponent>();
            foreach (var dto in dtos)
            {
                if (!MixtureComponent.TryFromDto(calculator, dto, out var row))
                    return false;
                rows.Add(row);
            }

            Clear();
            foreach (var row in rows)
                AddComponent(row);
            CompleteAdding();
            ConvertLoadedMolarWeightsToDisplayBasis();
            if (file?.IdealHeatCapacityOverrides != null)
                foreach (var item in file.IdealHeatCapacityOverrides)
                    IdealHeatCapacityOverrides[item.Key] = item.Value;
            if ((file?.CubicBipVleOverrides != null && !CubicBipVle.TryApplyDto(file.CubicBipVleOverrides))
                || (file?.CubicBipSfeOverrides != null && !CubicBipSfe.TryApplyDto(file.CubicBipSfeOverrides)))
            {
                calculator.Messages.Enqueue(new SavedMixtureFormatInvalid(path));
                return false;
            }
            return true;
        }

        /// <summary>Writes the mixture as JSON with molar weights, creating the folder if needed.</summary>
        public void Save(string path)
        {
            var molarWeights = CompositionUnit.Type == UnitType.MolarComposition
                ? Items.Select(row => row.Weight).ToArray()
                : ConvertWeights(CompositionUnit.Type, UnitType.MolarComposition);
            var aliases = ComponentNames;
            var idealOverrides = IdealHeatCapacityOverrides.Where(item => aliases.Contains(item.Key))
                .ToDictionary(item => item.Key, item => item.Value);
            var file = new MixtureFileDto
            {
                Components = Items.Select((row, i) => row.ToDto(molarWeights[i])).ToList(),
                CubicBipVleOverrides = CubicBipVle.ToDto(Items),
                CubicBipSfeOverrides = CubicBipSfe.ToDto(Items),
                IdealHeatCapacityOverrides = idealOverrides.Count == 0 ? null : idealOverrides
            };
            var directory = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(directory))
                Directory.CreateDirectory(directory);
            File.WriteAllText(path, JsonSerializer.Serialize(file, JsonHelpers.DefaultOptions) + Environment.NewLine);
        }

        /// <summary>Reads property overrides saved by SaveComponentPropertyOverrides, merged by alias.</summary>
        public void LoadComponentPropertyOverrides(string path)
        {
            if (JsonHelpers.TryDeserialize<Dictionary<string, Dictionary<int, ComponentPropertyOverride>>>(File.ReadAllText(path), out var overrides))
                foreach (var item in overrides)
                    ComponentPropertyOverrides[item.Key] = item.Value;
        }

        /// <summary>Writes the property overrides as JSON.</summary>
        public void SaveComponentPropertyOverrides(string path)
        {
            File.WriteAllText(path, JsonSerializer.Serialize(ComponentPropertyOverrides, JsonHelpers.DefaultOptions) + Environment.NewLine);
        }

        /// <summary>Reads flag overrides saved by SaveComponentFlagOverrides, merged by alias.</summary>
        public void LoadComponentFlagOverrides(string path)
        {
            if (JsonHelpers.TryDeserialize<Dictionary<string, Dictionary<int, ComponentFlagOverride>>>(File.ReadAllText(path), out var overrides))
                foreach (var item in overrides)
                    ComponentFlagOverrides[item.Key] = item.Value;
        }

        /// <summary>Writes the flag overrides as JSON.</summary>
        public void SaveComponentFlagOverrides(string path)
        {
            File.WriteAllText(path, JsonSerializer.Serialize(ComponentFlagOverrides, JsonHelpers.DefaultOptions) + Environment.NewLine);
        }

        #endregion
        #region Feed

        /// <summary>Drops the captured attribute snapshots.</summary>
        internal void InvalidateResolvedAttributes()
        {
            baselineAttributes = null;
            resolvedAttributes = null;
            attributeInputs = null;
        }

        /// <summary>
        /// Sends the rows to the engine (built-ins, then pseudocomponents, then custom components, then the weights as
        /// mole fractions) and sets each row's 1-based DllIndex in that order; false at the first failure.
        /// </summary>
        internal bool TrySetDllMixture()
        {
            var builtins = Items.Where(row => row.FluidComponent is BuiltinComponent).ToList();
            var pseudos = Items.Where(row => row.FluidComponent is Pseudocomponent).ToList();
            var customs = Items.Where(row => row.FluidComponent is CustomComponent).ToList();
            var feed = builtins.Concat(pseudos).Concat(customs).ToList();
            for (int i = 0; i < feed.Count; i++)
                feed[i].DllIndex = i + 1;
            var x = MolarFractions;

            if (builtins.Count > 0 && !Wrapper.SetFeedBuiltinComponents(builtins.Count,
                    builtins.Select(row => ((BuiltinComponent)row.FluidComponent).Id).ToArray(),
                    builtins.Select(row => row.CanFormSolid).ToArray(), calculator.Messages))
                return false;

            if (pseudos.Count > 0)
            {
                var properties = new double[Dll.Constant.TF_N_PSEUDO_PROPS, pseudos.Count];
                var names = new string[pseudos.Count];
                var types = new string[pseudos.Count];
                for (int c = 0; c < pseudos.Count; c++)
                {
                    var pseudo = (Pseudocomponent)pseudos[c].FluidComponent;
                    var values = pseudo.DllPropertyArray(x[Items.IndexOf(pseudos[c])]);
                    for (int r = 0; r < Dll.Constant.TF_N_PSEUDO_PROPS; r++)
                        properties[r, c] = values[r];
                    names[c] = pseudo.Name.ToLower() + (pseudos[c].CanFormSolid ? "#" : "");
                    types[c] = pseudo.SolidFormationName;
                }
                if (!Wrapper.SetFeedPseudocomponents(pseudos.Count, properties, names, types, calculator.Messages))
                    return false;
            }

            if (customs.Count > 0)
            {
                var properties = new double[Dll.Constant.TF_N_CUSTOM_PROPS, customs.Count];
                for (int c = 0; c < customs.Count; c++)
                {
                    var values = ((CustomComponent)customs[c].FluidComponent).DllPropertyArray();
                    for (int r = 0; r < Dll.Constant.TF_N_CUSTOM_PROPS; r++)
                        properties[r, c] = values[r];
                }
                if (!Wrapper.SetFeedCustomComponents(customs.Count,
                        customs.Select(row => row.FluidComponent.Name.ToLower()).ToArray(), properties,
                        customs.Select(row => row.CanFormSolid).ToArray(), calculator.Messages))
                    return false;

                foreach (var row in customs)
                {
                    var coefficients = row.FluidComponent.PolynomialHeatCapacityCoefficients;
                    if (coefficients != null)
                    {
                        int vector = 1, length = coefficients.Length, slot = row.DllIndex, status = 0;
                        using (DllOperation.Enter())
                            Subroutine.tf_set_component_property_vector_c(ref vector, ref length, ref slot, coefficients, ref status);
                        if (status != 0)
                        {
                            calculator.Messages.Enqueue(new DllError(status));
                            return false;
                        }
                    }
                }
            }

            // Weights that sum to nothing are not sent: the rows have no amounts yet.
            if (!(TotalWeight > 0))
                return true;
            var weights = new double[Count];
            for (int i = 0; i < Count; i++)
                weights[Items[i].DllIndex - 1] = x[i];
            return Wrapper.SetFeedWeights(Count, weights, calculator.Messages);
        }

        /// <summary>
        /// After the models: captures the baseline attributes, then applies the user's property, flag and ideal heat
        /// capacity overrides by alias.
        /// </summary>
        internal void SetDllComponentAttributeOverrides()
        {
            baselineAttributes = ComponentAttributeSnapshot.Capture(this);
            foreach (var row in Items)
            {
                if (ComponentPropertyOverrides.TryGetValue(row.Alias, out var properties))
                    foreach (var item in properties)
                        ComponentAttributeSnapshot.SetProperty(item.Key, row.DllIndex, item.Value.OverrideValue);
                if (ComponentFlagOverrides.TryGetValue(row.Alias, out var flags))
                    foreach (var item in flags)
                        ComponentAttributeSnapshot.SetFlag(item.Key, row.DllIndex, item.Value.OverrideValue);
                if (IdealHeatCapacityOverrides.TryGetValue(row.Alias, out var idealOverride))
                    IdealHeatCapacityComponent.Apply(row.DllIndex, idealOverride);
            }
        }

        /// <summary>Writes the cubic BIP overrides to the prepared feed.</summary>
        internal void SetDllBinaryAttributeOverrides()
        {
            CubicBipVle.SetDllFromPreparedFeed();
            CubicBipSfe.SetDllFromPreparedFeed();
        }

        /// <summary>Captures the attributes the engine now uses, and the inputs they came from.</summary>
        internal void CaptureResolvedComponentAttributes()
        {
            resolvedAttributes = ComponentAttributeSnapshot.Capture(this);
            attributeInputs = new ComponentAttributeInputs(this);
        }

        /// <summary>Fills the component property table, the flag rows and the heat capacity table.</summary>
        public void PopulateComponentTables()
        {
            ComponentPropertyTable.Populate(PropertyRows);
            ComponentFlagRows.Clear();
            for (int flag = 1; flag <= 4; flag++)
                ComponentFlagRows.Add(new ComponentFlagRow(calculator, flag));
            PolynomialHeatCapacityTable.Populate();
        }

        #endregion

        private double[] Fractions(UnitType type)
        {
            double total = TotalWeight;
            var fractions = Items.Select(row => total > 0 ? row.Weight / total : 0.0).ToArray();
            return Unit.ConvertComposition(fractions, Items.Select(row => row.MolarMass).ToArray(), CompositionUnit.Type, type);
        }

        /// <summary>The weights converted between bases, keeping their total.</summary>
        private double[] ConvertWeights(UnitType from, UnitType to)
        {
            double total = TotalWeight;
            return Unit.ConvertComposition(Items.Select(row => row.Weight).ToArray(), Items.Select(row => row.MolarMass).ToArray(), from, to)
                .Select(fraction => fraction * total).ToArray();
        }

        private void SetWeights(double[] weights)
        {
            MixtureComponent.UnitsUpdating = true;
            try
            {
                for (int i = 0; i < Count; i++)
                    Items[i].Weight = weights[i];
            }
            finally
            {
                MixtureComponent.UnitsUpdating = false;
            }
        }
    }
}
