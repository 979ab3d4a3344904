/*
 * Computes freezing propensities for each solid-forming component of the user mixture along a path
 * of pressure-temperature points, and publishes them as a bindable table. Calculator.Run walks the
 * points from the solid-formation minimums to the maximums and calls the DLL at each point in
 * kelvin and megapascals. It keeps the results in a private list of FreezingPropensityRow objects
 * held in user units. UpdateOutputData then copies those rows into FreezingPropensityDataTable,
 * whose columns are the two axis headers followed by the component aliases. Unit changes flow from
 * Calculator.UpdateUnits to the rows and the table, and each row converts its own values only when
 * its recorded unit differs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using ThermoFAST.Dll;
using ThermoFAST.Message;
using ThermoFAST.Mixture;
using ThermoFAST.PrecipitationCurve;
using ThermoFAST.Solid;
using ThermoFAST.Physical;

namespace ThermoFAST.FreezingPropensity
{
    /// <summary>
    /// Holds one point's temperature and pressure in the units recorded at construction, plus one
    /// propensity per solid-forming component in the same order as the table's component names.
    /// </summary>
    public class FreezingPropensityRow : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private double _temperature;

        public double Temperature
        {
            get => _temperature;
            // Raises the change notification on every assignment, including one that stores the
            // same value.
            set
            {
                _temperature = value;
                OnPropertyChanged("Temperature");
            }
        }
        private double _pressure;

        public double Pressure
        {
            get => _pressure;
            set
            {
                _pressure = value;
                OnPropertyChanged("Pressure");
            }
        }

        /// <summary>
        /// Filled in place by Calculator.Run after construction; its length is fixed by
        /// nComponents, so a row cannot gain columns later.
        /// </summary>
        public double[] Propensities { get; }

        public FreezingPropensityRow(double temperature, double pressure, int nComponents, Unit temperatureUnit, Unit pressureUnit)
        {
            _temperature = temperature;
            _pressure = pressure;
            Propensities = new double[nComponents];
            this.temperatureUnit = temperatureUnit;
            this.pressureUnit = pressureUnit;
        }

        /// <summary>
        /// The units Temperature and Pressure are currently expressed in; UpdateUnits converts from
        /// these and then replaces them.
        /// </summary>
        private Unit temperatureUnit;
        private Unit pressureUnit;

        /// <summary>
        /// Converts each value only when the target unit is a different instance, then records the
        /// new unit, so a second call with the same set does nothing. This guard matters because
        /// Calculator.UpdateUnits and FreezingPropensityDataTable.UpdateUnits both reach the same
        /// row objects; the second pass finds matching units and leaves the values alone.
        /// </summary>
        public void UpdateUnits(UnitSet unitSet)
        {
            if (!ReferenceEquals(temperatureUnit, unitSet.TemperatureUnit))
            {
                Temperature = Unit.Convert(Temperature, temperatureUnit, unitSet.TemperatureUnit);
                temperatureUnit = unitSet.TemperatureUnit;
            }
            if (!ReferenceEquals(pressureUnit, unitSet.PressureUnit))
            {
                Pressure = Unit.Convert(Pressure, pressureUnit, unitSet.PressureUnit);
                pressureUnit = unitSet.PressureUnit;
            }
        }
        protected void OnPropertyChanged(string name)
        {
            DllOperation.Notify(() =>
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
        }
    }

    /// <summary>
    /// Presents the rows as a table whose first two columns are temperature and pressure in the
    /// current user units, followed by one column per component alias.
    /// </summary>
    public class FreezingPropensityDataTable : INotifyPropertyChanged
    {
        private readonly TFCalculator calculator;

        public event PropertyChangedEventHandler PropertyChanged;

        public string TemperatureHeader => $"Temperature / {calculator.UserUnits.TemperatureUnit}";

        public string PressureHeader => $"Pressure / {calculator.UserUnits.PressureUnit}";

        /// <summary>
        /// Set only by Initialize; ColumnNames and ToString use it to index both the names and each
        /// row's Propensities, so it must match their lengths.
        /// </summary>
        private int nComps;
        /// <summary>
        /// Starts empty so that ColumnNames yields just the two axis headers before Initialize is
        /// called.
        /// </summary>
        private string[] componentNames = Array.Empty<string>();
        public string[] ColumnNames
        {
            // Rebuilt on each read so the headers reflect the current user units; with three
            // components, for example, the result has five entries: temperature, pressure, then
            // the three aliases.
            get
            {
                string[] columnNames = new string[ColumnCount];
                columnNames[0] = TemperatureHeader;
                columnNames[1] = PressureHeader;
                for (int i = 0; i < nComps; i++)
                {
                    columnNames[i + 2] = componentNames[i];
                }
                return columnNames;
            }
        }
        public int ColumnCount => 2 + nComps;

        public int ComponentCount => nComps;

        public string[] ComponentNames => componentNames;

        public ObservableCollection<FreezingPropensityRow> Items { get; } = new NativeObservableCollection<FreezingPropensityRow>();

        public FreezingPropensityDataTable(TFCalculator calculator)
        {
            this.calculator = calculator;
        }
        /// <summary>
        /// Must run before rows are added so the column count matches the rows; it raises
        /// ColumnNames so bound views rebuild their columns.
        /// </summary>
        public void Initialize(string[] componentNames)
        {
            this.componentNames = componentNames;
            nComps = componentNames.Length;
            OnPropertyChanged(nameof(ColumnNames));
        }

        /// <summary>
        /// Produces tab-separated text with a header line and one newline-separated line per row;
        /// with no rows the result is only the header line.
        /// </summary>
        public override string ToString()
        {
            string table = string.Join("\t", ColumnNames);
            foreach (var row in Items)
            {
                table += "\n" + Validation.FormatDouble(row.Temperature, string.Empty) + "\t" + Validation.FormatDouble(row.Pressure, string.Empty);
                for (int i = 0; i < nComps; i++)
                {
                    table += "\t" + Validation.FormatDouble(row.Propensities[i], string.Empty);
                }
            }
            return table;
        }
        /// <summary>
        /// Converts every row first, then announces the header and column-name changes, since all
        /// three embed the unit names.
        /// </summary>
        public void UpdateUnits(UnitSet unitSet)
        {
            foreach (var row in Items)
            {
                row.UpdateUnits(unitSet);
            }
            OnPropertyChanged(nameof(TemperatureHeader));
            OnPropertyChanged(nameof(PressureHeader));
            OnPropertyChanged(nameof(ColumnNames));
        }
        /// <summary>
        /// Removes rows only; the component names and column count stay as set by the last
        /// Initialize.
        /// </summary>
        public void Clear()
        {
            Items.Clear();
        }
        protected void OnPropertyChanged(string name)
        {
            DllOperation.Notify(() =>
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
        }
    }
    public class Calculator : INotifyPropertyChanged
    {
        private readonly TFCalculator calculator;
        public event PropertyChangedEventHandler PropertyChanged;

        private bool _outputValid;

        /// <summary>Whether the latest run was cancelled.</summary>
        public bool WasCancelled { get; private set; }

        /// <summary>
        /// Indicates whether the currently displayed output is consistent with the
        /// current input conditions.
        /// </summary>
        public bool OutputValid
        {
            get => _outputValid;
            set
            {
                _outputValid = value;
                OnPropertyChanged("OutputValid");
            }
        }

        /// <summary>Number of calculated pressure-temperature combinations.</summary>
        public int PointCount
        {
            get => _pointCount;
            set
            {
                _pointCount = value;
                OnPropertyChanged("PointCount");
            }
        }
        /// <summary>
        /// Default number of points along the path.
        /// </summary>
        private int _pointCount = 100;

        public FreezingPropensityDataTable FreezingPropensityDataTable { get; }
        public Calculator(TFCalculator calculator)
        {
            this.calculator = calculator;
            FreezingPropensityDataTable = new FreezingPropensityDataTable(calculator);
        }
        /// <summary>
        /// Synchronous entry point with no cancellation and no progress reporting; it publishes the
        /// results right after the run.
        /// </summary>
        public void Calculate()
        {
            Run(CancellationToken.None, null);
            UpdateOutputData();
        }

        /// <summary>
        /// Results of the last run in user units; set to null at the start of each run and when a
        /// run is cancelled or throws, and read by UpdateOutputData and UpdateUnits.
        /// </summary>
        private List<FreezingPropensityRow> rows;
        /// <summary>
        /// Aliases of the solid-forming components from the last run that got past the component
        /// check; their order matches each row's Propensities.
        /// </summary>
        private string[] componentNames;

        /// <summary>
        /// Calculate propensities for every solid-forming component at each
        /// pressure-temperature point.
        /// </summary>
        public void Run(CancellationToken cancellationToken, Action<CalculationProgress> reportProgress)
        {
            // Output is marked invalid up front, so any early return below leaves it invalid and
            // UpdateOutputData shows an empty table.
            OutputValid = false;
            WasCancelled = false;
            rows = null;
            int count = PointCount;
            if (!CurveLimits.ValidatePointCount(count, calculator.Messages, 1))
                return;

            var progress = new CurveProgressMonitor(
                "Freezing propensity", cancellationToken, reportProgress);

            try
            {
                // The scope returned by DllOperation.Enter is disposed on every exit from this
                // block, including the early returns and exceptions.
                using (DllOperation.Enter(cancellationToken))
                {
                    progress.CheckCancellation();
                    if (!calculator.TrySetDllUserFeed(false))
                        return;
                    // Only components that can form solids get a column; if there are none, the
                    // run ends with no output.
                    var formingComponents = calculator.UserMixture.Items.Where(c => c.CanFormSolid).ToList();
                    if (!formingComponents.Any())
                    {
                        OutputValid = false;
                        return;
                    }

                    // The solid-formation limits are read in user units; conversion to model units
                    // happens per point below.
                    double minPressure = calculator.SolidCalculator.SolidFormationMinPressure;
                    double maxPressure = calculator.SolidCalculator.SolidFormationMaxPressure;
                    double minTemperature = calculator.SolidCalculator.SolidFormationMinTemperature;
                    double maxTemperature = calculator.SolidCalculator.SolidFormationMaxTemperature;
                    // Temperature and pressure advance together, so the points lie on one straight
                    // path rather than a grid. For example, count 5 with temperatures 250 to 290
                    // gives a step of 10 and temperatures 250, 260, 270, 280 and 290, each paired
                    // with the matching pressure. With count 1 both steps are zero and the single
                    // point sits at the minimums.
                    double pressureStep = count > 1 ? (maxPressure - minPressure) / (count - 1) : 0;
                    double temperatureStep = count > 1 ? (maxTemperature - minTemperature) / (count - 1) : 0;
                    componentNames = formingComponents.Select(c => c.Alias).ToArray();
                    rows = new List<FreezingPropensityRow>();
                    // Collects distinct non-zero DLL status codes so that each is reported once
                    // after the loop, however many points returned it.
                    var statuses = new HashSet<int>();

                    for (int i = 0; i < count; i++)
                    {
                        double temperature = minTemperature + i * temperatureStep;
                        double pressure = minPressure + i * pressureStep;
                        // The DLL works in kelvin and megapascals, while the row keeps the
                        // user-unit values for display.
                        double temperatureModel = Unit.Convert(temperature,
                            calculator.UserUnits.TemperatureUnit, Unit.Kelvin);
                        double pressureModel = Unit.Convert(pressure,
                            calculator.UserUnits.PressureUnit, Unit.Megapascals);
                        var row = new FreezingPropensityRow(temperature, pressure,
                            formingComponents.Count, calculator.UserUnits.TemperatureUnit,
                            calculator.UserUnits.PressureUnit);
                        // Progress is reported once before the DLL call and again, with the
                        // trailing true, after the row is stored.
                        progress.ReportPoint(i + 1, count, pressureModel, temperatureModel);
                        double[] values = Wrapper.FreezingPropensities(pressureModel,
                            temperatureModel, calculator.UserMixture.Count, out int status);
                        // Cancellation is checked after each DLL call; if this throws
                        // OperationCanceledException, the handler below marks the run cancelled.
                        progress.CheckCancellation();
                        // After a non-zero status the feed is sent to the DLL again before the
                        // next point; if that fails, the run stops with output invalid.
                        if (status != 0)
                        {
                            statuses.Add(status);
                            if (!calculator.TrySetDllUserFeed(false))
                                return;
                        }

                        for (int j = 0; j < formingComponents.Count; j++)
                        {
                            // The DLL result has one entry per mixture component, indexed from one
                            // by DllIndex, so a component with DllIndex 3 reads values[2].
                            row.Propensities[j] = values[formingComponents[j].DllIndex - 1];
                        }
                        rows.Add(row);
                        progress.ReportPoint(i + 1, count, pressureModel,
                            temperatureModel, true);
                    }

                    // Status messages are queued only when the loop finishes, and OutputValid
                    // becomes true even if some points returned a non-zero status.
                    foreach (var status in statuses)
                        calculator.Messages.Enqueue(new DllError(status));
                    OutputValid = true;
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation discards the partial rows and sets WasCancelled without queuing a
                // message.
                WasCancelled = true;
                rows = null;
            }
            catch (Exception)
            {
                // Any other failure queues a generic DLL error and discards the partial rows;
                // OutputValid stays false from the start of the run.
                calculator.Messages.Enqueue(new DllError());
                rows = null;
            }
        }

        /// <summary>
        /// Run only fills the private rows list, and results reach the table only through this
        /// method, so it must be called after Run. It clears the table and, when the last run is
        /// valid, sets the columns from componentNames and adds the same row objects Run created.
        /// </summary>
        public void UpdateOutputData()
        {
            FreezingPropensityDataTable.Clear();
            if (!OutputValid)
                return;
            FreezingPropensityDataTable.Initialize(componentNames);
            foreach (var row in rows)
                FreezingPropensityDataTable.Items.Add(row);
        }

        /// <summary>
        /// Stored rows are converted whether or not they are in the table, so a later
        /// UpdateOutputData publishes them in the current units.
        /// </summary>
        public void UpdateUnits(UnitSet unitSet)
        {
            if (rows != null)
                foreach (var row in rows)
                    row.UpdateUnits(unitSet);
            FreezingPropensityDataTable.UpdateUnits(unitSet);
        }

        /// <summary>
        /// Empties the table but keeps OutputValid and the stored rows, so UpdateOutputData can
        /// repopulate it; ClearOutputs also marks the output invalid.
        /// </summary>
        public void Clear() => FreezingPropensityDataTable.Clear();
        public void ClearOutputs()
        {
            OutputValid = false;
            FreezingPropensityDataTable.Clear();
        }
        protected void OnPropertyChanged(string name)
        {
            DllOperation.Notify(() =>
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
        }
    }
}
