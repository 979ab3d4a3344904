/*
 * Computes phase properties from pressure-temperature flashes along a straight path between the
 * solid-formation limits, and shows one chosen property per phase as table rows. Run converts the
 * limits to megapascals and kelvin, flashes each point through the DLL, and stores every phase's
 * values for all properties as private snapshots in those model units. UpdateOutputData then takes
 * the selected property, builds the phase columns, and converts temperature, pressure and values
 * into the user's units. Changing the selection or the units therefore only rebuilds rows from the
 * snapshots. The property list must stay the same between a run and its display, because snapshot
 * values are stored by position in it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using ThermoFAST.Dll;
using ThermoFAST.Flash;
using ThermoFAST.Message;
using ThermoFAST.Mixture;
using ThermoFAST.PrecipitationCurve;
using ThermoFAST.Solid;
using ThermoFAST.Physical;

namespace ThermoFAST.PhaseProperties
{
    public sealed class Calculator : INotifyPropertyChanged
    {
        /// <summary>
        /// Key of the whole-mixture entry in each snapshot; it is stored for phase index 0 and
        /// shown as its own column except for amount properties.
        /// </summary>
        private const string OverallPhaseName = "Overall";

        public ObservableCollection<DataRow> Items { get; } = new NativeObservableCollection<DataRow>();

        private readonly TFCalculator controller;
        /// <summary>
        /// Snapshots of the last fully successful run, in megapascals and kelvin; null before a
        /// run, after a failed or cancelled run, and after ClearOutputs.
        /// </summary>
        private List<StateSnapshot> states;
        /// <summary>
        /// Created lazily; each snapshot's Values array is indexed by position in this list.
        /// </summary>
        private IReadOnlyList<Property> properties;
        private Property selectedProperty;
        private bool outputValid;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Whether the latest run was cancelled.</summary>
        public bool WasCancelled { get; private set; }

        public Calculator(TFCalculator controller)
        {
            this.controller = controller;
        }

        /// <summary>All available phase properties.</summary>
        public IReadOnlyList<Property> Properties => properties ?? (properties = CreateProperties());

        /// <summary>Currently selected property.</summary>
        public Property SelectedProperty
        {
            // Defaults to the first property, which CreateProperties makes the phase amount.
            get => selectedProperty ?? (selectedProperty = Properties[0]);
            set
            {
                // Null and the instance already selected are ignored; any other value rebuilds the
                // rows before the change is announced, so listeners see the new rows.
                if (value == null || ReferenceEquals(selectedProperty, value))
                    return;
                selectedProperty = value;
                UpdateOutputData();
                OnPropertyChanged(nameof(SelectedProperty));
            }
        }

        /// <summary>Number of calculated pressure-temperature combinations.</summary>
        public int PointCount
        {
            get => pointCount;
            set
            {
                // Changing the count marks the current output invalid, since the stored points no
                // longer match it.
                if (pointCount == value)
                    return;
                pointCount = value;
                OutputValid = false;
                OnPropertyChanged(nameof(PointCount));
            }
        }
        private int pointCount = 100;

        /// <summary>Whether current inputs match the computed values.</summary>
        public bool OutputValid
        {
            get => outputValid;
            set
            {
                outputValid = value;
                OnPropertyChanged(nameof(OutputValid));
            }
        }

        /// <summary>Current y-axis label.</summary>
        public string PropertyLabel => SelectedProperty.Label(controller.UserUnits);

        /// <summary>Current table headers.</summary>
        public string[] ColumnNames => new[]
        {
            $"Temperature / {controller.UserUnits.TemperatureUnit}",
            $"Pressure / {controller.UserUnits.PressureUnit}"
        }.Concat(PhaseNames).ToArray();

        /// <summary>Phase names available in output data.</summary>
        public string[] PhaseNames { get; private set; } = Array.Empty<string>();

        /// <summary>
        /// Phase amount comes first, on a moles-per-mole basis, followed by the flash calculator's
        /// molar phase-property rows; each property is then set to the current user units.
        /// </summary>
        private IReadOnlyList<Property> CreateProperties()
        {
            var result = new List<Property> { new Property((int)Dll.PhaseProperty.PhaseMole, "Phase amount", Unit.MolesPerMole) };
            result.AddRange(controller.FlashCalculator.PhasePropertiesOutput.CreatePropertyRows(
                0, UnitBasis.Molar).Select(row => new Property(row.PropertyIndex, row.PropertyName, row.Unit)));
            foreach (var property in result)
                property.UpdateUnits(controller.UserUnits);
            return result;
        }

        /// <summary>Rebuild selectable properties from the current flash calculator.</summary>
        public void RefreshProperties()
        {
            // While output is valid the list is kept, because the stored snapshot values are
            // indexed by position in it and replacing it would misalign them.
            if (OutputValid)
                return;
            int selectedIndex = SelectedProperty.Index;
            properties = CreateProperties();
            OnPropertyChanged(nameof(Properties));
            // Keeps the same property selected by Index when the new list still has it, and
            // otherwise falls back to the first; the setter then rebuilds the rows.
            SelectedProperty = properties.FirstOrDefault(p => p.Index == selectedIndex) ?? properties[0];
        }

        /// <summary>
        /// Refreshes the properties before running so the snapshots store values for the current
        /// list, then publishes the rows.
        /// </summary>
        public void Calculate()
        {
            RefreshProperties();
            Run(CancellationToken.None, null);
            UpdateOutputData();
        }

        /// <summary>
        /// Calculate selected phase properties at each pressure-temperature
        /// point. Plot and table output become valid only after every point
        /// succeeds.
        /// </summary>
        public void Run(CancellationToken cancellationToken,
            Action<CalculationProgress> reportProgress)
        {
            OutputValid = false;
            WasCancelled = false;
            states = null;

            int count = PointCount;
            if (!CurveLimits.ValidatePointCount(count, controller.Messages, 2))
                return;

            var progress = new CurveProgressMonitor(
                "Phase properties", cancellationToken, reportProgress);

            try
            {
                using (DllOperation.Enter(cancellationToken))
                {
                    progress.CheckCancellation();
                    var solidCalculator = controller.SolidCalculator;
                    // The limits are held in user units and converted to megapascals and kelvin,
                    // the units of the snapshots and of the flash calls.
                    double minPressure = Unit.Convert(solidCalculator.SolidFormationMinPressure,
                        controller.UserUnits.PressureUnit, Unit.Megapascals);
                    double maxPressure = Unit.Convert(solidCalculator.SolidFormationMaxPressure,
                        controller.UserUnits.PressureUnit, Unit.Megapascals);
                    double minTemperature = Unit.Convert(solidCalculator.SolidFormationMinTemperature,
                        controller.UserUnits.TemperatureUnit, Unit.Kelvin);
                    double maxTemperature = Unit.Convert(solidCalculator.SolidFormationMaxTemperature,
                        controller.UserUnits.TemperatureUnit, Unit.Kelvin);

                    // Rejects non-positive, infinite or NaN endpoints, reversed ranges, and a
                    // plotted variable whose endpoints match; the other variable may stay
                    // constant. For example, plotting pressure from 1 to 10 MPa at a fixed 300 K
                    // passes, while pressure from 5 to 5 MPa fails.
                    if (!PositiveFinite(minPressure) || !PositiveFinite(maxPressure)
                        || !PositiveFinite(minTemperature) || !PositiveFinite(maxTemperature)
                        || maxPressure < minPressure || maxTemperature < minTemperature
                        || (solidCalculator.SolidFormationPlotVariable
                            == SolidFormationPlotVariableType.Pressure
                            ? maxPressure == minPressure : maxTemperature == minTemperature))
                    {
                        controller.Messages.Enqueue(new InvalidPhysicalQuantity(
                            "Enter valid pressure and temperature ranges and at least two points. " +
                            "The plotted variable must have different endpoints."));
                        return;
                    }

                    // An empty mixture or a failed feed ends the run with output still invalid.
                    if (controller.UserMixture.Count == 0 || !controller.TrySetDllUserFeed(false))
                        return;
                    controller.FlashCalculator.OutputValid = false;

                    var snapshots = new List<StateSnapshot>();
                    for (int point = 0; point < count; point++)
                    {
                        // Points are spaced evenly by fraction: with count 3 the fractions are 0,
                        // 0.5 and 1, so pressures from 1 to 5 MPa give 1, 3 and 5.
                        double fraction = (double)point / (count - 1);
                        var snapshot = new StateSnapshot
                        {
                            Pressure = minPressure + fraction * (maxPressure - minPressure),
                            Temperature = minTemperature + fraction * (maxTemperature - minTemperature)
                        };
                        progress.ReportPoint(point + 1, count,
                            snapshot.Pressure, snapshot.Temperature);
                        // A failed flash, or one that forms no phase, ends the run; the snapshots
                        // collected so far are dropped, so output becomes valid only when every
                        // point succeeds.
                        if (!Wrapper.Flash(Flash.CalculationType.FlashPT.Id, snapshot.Pressure,
                                snapshot.Temperature, out int formed, controller.Messages)
                            || formed == 0)
                            return;
                        progress.CheckCancellation();

                        // Phase 0 is the overall mixture and phases 1 to formed are named by the
                        // DLL, so formed 2 yields three entries. Dictionary.Add throws on a
                        // repeated name, which the general handler reports as a DLL error.
                        for (int phase = 0; phase <= formed; phase++)
                        {
                            string name = phase == 0 ? OverallPhaseName
                                : Wrapper.GetPhaseString(Id.PhaseName, phase);
                            // Values holds every property for this phase in the order of
                            // Properties, so any property can be displayed later without another
                            // flash.
                            snapshot.Phases.Add(name, new PhaseSnapshot
                            {
                                MolarMass = Wrapper.GetPhaseProperty(
                                    3, phase,
                                    UnitBasis.Molar.Id),
                                MolarAmount = Wrapper.GetPhaseProperty(
                                    (int)PhaseProperty.PhaseMole, phase, UnitBasis.Molar.Id),
                                MassAmount = Wrapper.GetPhaseProperty(
                                    (int)PhaseProperty.PhaseMass, phase,
                                    UnitBasis.Molar.Id),
                                Values = Properties.Select(p => Wrapper.GetPhaseProperty(
                                    p.Index, phase, UnitBasis.Molar.Id)).ToArray()
                            });
                        }
                        snapshots.Add(snapshot);
                        progress.ReportPoint(point + 1, count,
                            snapshot.Pressure, snapshot.Temperature, true);
                    }

                    // States are published only after the loop completes, together with
                    // OutputValid.
                    states = snapshots;
                    OutputValid = true;
                }
            }
            catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
            {
                // The filter treats OperationCanceledException as a cancellation only when this
                // run's token was cancelled; otherwise the general handler queues a DLL error.
                WasCancelled = true;
            }
            catch (Exception)
            {
                // States stay null from the start of the run, so a failure leaves no partial
                // output.
                controller.Messages.Enqueue(new DllError());
            }
        }

        /// <summary>
        /// NaN fails the comparison with zero, so it is rejected along with zero, negatives and
        /// infinities.
        /// </summary>
        private static bool PositiveFinite(double value)
        {
            return value > 0 && !double.IsInfinity(value);
        }

        /// <summary>Rebuild table rows for the selected property.</summary>
        public void UpdateOutputData()
        {
            Items.Clear();
            PhaseNames = Array.Empty<string>();
            if (!OutputValid || states == null)
                return;

            var property = SelectedProperty;
            // Phase names are gathered across all points, since different points can form
            // different phases; the overall entry is excluded here and added back only for
            // non-amount properties.
            var availablePhases = states
                .SelectMany(state => state.Phases.Keys)
                .Where(name => name != OverallPhaseName)
                .Distinct();
            PhaseNames = property.IsAmount
                ? availablePhases.ToArray()
                : new[] { OverallPhaseName }.Concat(availablePhases).ToArray();
            // Position of the selected property in Properties, used to read each snapshot's
            // Values; it lines up only if the list is the one used during the run.
            int propertyIndex = Properties.ToList().IndexOf(property);
            var display = property.DisplayUnit(controller.UserUnits);

            foreach (var state in states)
            {
                // Temperature and pressure are converted from kelvin and megapascals on every
                // rebuild, which is how unit changes reach the rows.
                var row = new DataRow
                {
                    Temperature = Unit.Convert(state.Temperature, Unit.Kelvin, controller.UserUnits.TemperatureUnit),
                    Pressure = Unit.Convert(state.Pressure, Unit.Megapascals, controller.UserUnits.PressureUnit),
                    Values = new double[PhaseNames.Length]
                };
                for (int j = 0; j < PhaseNames.Length; j++)
                {
                    // A phase absent at this point shows as a zero amount, or as NaN for any other
                    // property.
                    if (!state.Phases.TryGetValue(PhaseNames[j], out var phase))
                    {
                        row.Values[j] = property.IsAmount ? 0 : double.NaN;
                    }
                    else if (property.IsAmount)
                    {
                        // Amounts use the molar amount when the display unit is a molar
                        // composition, and the mass amount otherwise.
                        row.Values[j] = display.Type == UnitType.MolarComposition
                            ? Unit.Convert(phase.MolarAmount, Unit.MolesPerMole, display)
                            : Unit.Convert(phase.MassAmount, Unit.KilogramsPerKilogram, display);
                    }
                    else
                    {
                        // The value's native unit and the phase's molar mass are both passed so
                        // the value can be converted into the display unit.
                        row.Values[j] = Unit.ConvertIntensiveUnit(
                            phase.Values[propertyIndex], phase.MolarMass,
                            property.NativeUnit, display);
                    }
                }
                Items.Add(row);
            }
        }

        /// <summary>
        /// Returns an empty string while output is invalid; otherwise a tab-separated header line
        /// and one line per row, with one column per phase name.
        /// </summary>
        public override string ToString()
        {
            if (!OutputValid)
                return string.Empty;
            var result = new StringBuilder(string.Join("\t", ColumnNames));
            foreach (var row in Items)
            {
                result.Append('\n')
                    .Append(Validation.FormatDouble(row.Temperature, string.Empty))
                    .Append('\t')
                    .Append(Validation.FormatDouble(row.Pressure, string.Empty));
                foreach (double value in row.Values)
                    result.Append('\t').Append(Validation.FormatDouble(value, string.Empty));
            }
            return result.ToString();
        }

        public void UpdateUnits(UnitSet units)
        {
            // Only a list that already exists is updated, so a unit change does not create it; the
            // rows are then rebuilt in the new units.
            if (properties != null)
            {
                foreach (var property in properties)
                    property.UpdateUnits(units);
            }
            UpdateOutputData();
        }

        public void Clear() => ClearOutputs();

        /// <summary>
        /// Drops the snapshots as well as the rows, so results come back only after a new Run.
        /// </summary>
        public void ClearOutputs()
        {
            OutputValid = false;
            states = null;
            Items.Clear();
            PhaseNames = Array.Empty<string>();
        }

        private void OnPropertyChanged(string name)
        {
            DllOperation.Notify(() =>
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
        }

        /// <summary>
        /// One point in megapascals and kelvin, with an entry per phase name, including the overall
        /// one.
        /// </summary>
        private sealed class StateSnapshot
        {
            public double Temperature, Pressure;
            public readonly Dictionary<string, PhaseSnapshot> Phases = new Dictionary<string, PhaseSnapshot>();
        }

        /// <summary>
        /// Values is parallel to Properties as it stood during the run.
        /// </summary>
        private sealed class PhaseSnapshot
        {
            public double MolarMass, MolarAmount, MassAmount;
            public double[] Values;
        }
    }
}
