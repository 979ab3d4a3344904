using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;
using ThermoFAST.Dll;
using ThermoFAST.Message;
using ThermoFAST.Mixture;
using ThermoFAST.Physical;

namespace ThermoFAST.SolubilityCurve
{
    /// <summary>
    /// One point of the solubility curve. Temperature and pressure are held in the units given at
    /// construction and converted in place when the units change. Both solubility fractions are
    /// kept, and Solubility shows the one matching the composition unit type.
    /// </summary>
    public class SolubilityCurveRow : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private double _temperature;
        /// <summary>Temperature of the point, in the row's temperature unit.</summary>
        public double Temperature
        {
            get => _temperature;
            set { _temperature = value; OnPropertyChanged(nameof(Temperature)); }
        }

        private double _pressure;
        /// <summary>Pressure of the point, in the row's pressure unit.</summary>
        public double Pressure
        {
            get => _pressure;
            set { _pressure = value; OnPropertyChanged(nameof(Pressure)); }
        }

        /// <summary>Mole fraction of the solute; NaN when the point failed.</summary>
        public double MolarSolubility { get; }

        /// <summary>Mass fraction of the solute; NaN when the point failed.</summary>
        public double MassSolubility { get; }

        /// <summary>The mass or mole fraction, by the type of the composition unit.</summary>
        public double Solubility => compositionUnit.Type == UnitType.MassComposition ? MassSolubility : MolarSolubility;

        private Unit temperatureUnit;
        private Unit pressureUnit;
        private Unit compositionUnit;

        /// <summary>Creates the row; temperature and pressure are in the given units.</summary>
        public SolubilityCurveRow(double temperature, double pressure, double molarSolubility, double massSolubility, UnitSet units)
        {
            _temperature = temperature;
            _pressure = pressure;
            MolarSolubility = molarSolubility;
            MassSolubility = massSolubility;
            temperatureUnit = units.TemperatureUnit;
            pressureUnit = units.PressureUnit;
            compositionUnit = units.CompositionUnit;
        }

        /// <summary>Converts temperature and pressure to the new units.</summary>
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
            compositionUnit = unitSet.CompositionUnit;
            OnPropertyChanged(nameof(Solubility));
        }

        protected void OnPropertyChanged(string name)
            => DllOperation.Notify(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
    }

    /// <summary>The solubility curve: temperature, pressure and solubility per point.</summary>
    public class SolubilityCurveDataTable : INotifyPropertyChanged
    {
        private readonly TFCalculator calculator;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Column header of the temperature.</summary>
        public string TemperatureHeader => calculator.UserUnits.TemperatureHeader;
        /// <summary>Column header of the pressure.</summary>
        public string PressureHeader => calculator.UserUnits.PressureHeader;
        /// <summary>Column header of the solubility.</summary>
        public string SolubilityHeader => $"Solubility / {calculator.UserUnits.CompositionUnit}";

        /// <summary>The curve points.</summary>
        public ObservableCollection<SolubilityCurveRow> Items { get; } = new NativeObservableCollection<SolubilityCurveRow>();

        /// <summary>Creates an empty table.</summary>
        public SolubilityCurveDataTable(TFCalculator calculator)
        {
            this.calculator = calculator;
        }

        /// <summary>Converts the rows and refreshes the headers.</summary>
        public void UpdateUnits(UnitSet unitSet)
        {
            foreach (var row in Items)
                row.UpdateUnits(unitSet);
            OnPropertyChanged(nameof(TemperatureHeader));
            OnPropertyChanged(nameof(PressureHeader));
            OnPropertyChanged(nameof(SolubilityHeader));
        }

        /// <summary>Removes all rows.</summary>
        public void Clear() => Items.Clear();

        protected void OnPropertyChanged(string name)
            => DllOperation.Notify(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
    }

    /// <summary>
    /// Computes the solubility of one mixture component along the straight pressure–temperature
    /// path between the solid-formation limits of calculator.SolidCalculator. Raw results stay in
    /// rows until UpdateOutputData copies them into SolubilityCurveDataTable.
    /// </summary>
    public class Calculator : INotifyPropertyChanged
    {
        private readonly TFCalculator calculator;
        private List<SolubilityCurveRow> rows;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Whether the last run was cancelled.</summary>
        public bool WasCancelled { get; private set; }

        /// <summary>The curve shown, filled by UpdateOutputData.</summary>
        public SolubilityCurveDataTable SolubilityCurveDataTable { get; }

        private bool _outputValid;
        /// <summary>Whether the last run succeeded.</summary>
        public bool OutputValid
        {
            get => _outputValid;
            set { _outputValid = value; OnPropertyChanged(nameof(OutputValid)); }
        }

        private int _pointCount = 50;
        /// <summary>Number of points along the path, 1 to 2000.</summary>
        public int PointCount
        {
            get => _pointCount;
            set { _pointCount = value; OnPropertyChanged(nameof(PointCount)); }
        }

        private MixtureComponent _solute;
        /// <summary>The mixture row whose solubility is calculated.</summary>
        public MixtureComponent Solute
        {
            get => _solute;
            set { _solute = value; OnPropertyChanged(nameof(Solute)); }
        }

        /// <summary>Creates the calculator for the given host calculator.</summary>
        public Calculator(TFCalculator calculator)
        {
            this.calculator = calculator;
            SolubilityCurveDataTable = new SolubilityCurveDataTable(calculator);
        }

        /// <summary>Runs the curve without progress or cancellation.</summary>
        public void Run()
        {
            Run(CancellationToken.None, null);
        }

        /// <summary>
        /// A point whose native call fails keeps NaN solubilities; each distinct failure is queued
        /// once when the whole run completes.
        /// </summary>
        public void Run(CancellationToken cancellationToken, Action<CalculationProgress> reportProgress)
        {
            OutputValid = false;
            WasCancelled = false;
            rows = null;
            int count = PointCount;
            if (!CurveLimits.ValidatePointCount(count, calculator.Messages, 1, "Number of points", CurveLimits.MaximumPoints))
                return;
            if (Solute == null || !calculator.UserMixture.Items.Contains(Solute))
            {
                calculator.Messages.Enqueue(new InvalidPhysicalQuantity("Select a solute from the mixture."));
                return;
            }

            var progress = new CurveProgressMonitor("Solubility curve", cancellationToken, reportProgress);
            try
            {
                using (DllOperation.Enter(cancellationToken))
                {
                    progress.CheckCancellation();
                    if (!calculator.TrySetDllUserFeed(false))
                        return;

                    // The limits are in user units; rows keep them, and only the native calls get
                    // MPa and K.
                    var solid = calculator.SolidCalculator;
                    double pressureStep = count > 1 ? (solid.SolidFormationMaxPressure - solid.SolidFormationMinPressure) / (count - 1) : 0;
                    double temperatureStep = count > 1 ? (solid.SolidFormationMaxTemperature - solid.SolidFormationMinTemperature) / (count - 1) : 0;
                    var newRows = new List<SolubilityCurveRow>();
                    var statuses = new HashSet<int>();
                    int soluteIndex = Solute.DllIndex;

                    for (int i = 0; i < count; i++)
                    {
                        double temperature = solid.SolidFormationMinTemperature + i * temperatureStep;
                        double pressure = solid.SolidFormationMinPressure + i * pressureStep;
                        double temperatureModel = Unit.Convert(temperature, calculator.UserUnits.TemperatureUnit, Unit.Kelvin);
                        double pressureModel = Unit.Convert(pressure, calculator.UserUnits.PressureUnit, Unit.Megapascals);
                        progress.ReportPoint(i + 1, count, pressureModel, temperatureModel);

                        double molar = double.NaN, mass = double.NaN;
                        if (progress.Enabled)
                        {
                            // With Point and Points set, the native flash events are shown as
                            // "solubility search, flash n" of this point.
                            progress.Point = i + 1;
                            progress.Points = count;
                            int[] alerts = new int[Constant.TF_N_ALERTS];
                            int status = 0;
                            Subroutine.tf_solubility_progress_c(ref soluteIndex, ref pressureModel, ref temperatureModel,
                                ref molar, ref mass, alerts, progress.Callback, ref status);
                            // Keeps the callback delegate reachable until the native call returns.
                            GC.KeepAlive(progress);
                            progress.CheckCancellation(status);
                            if (status != 0)
                            {
                                statuses.Add(status);
                                molar = mass = double.NaN;
                            }
                        }
                        else if (!Wrapper.Solubility(soluteIndex, pressureModel, temperatureModel, out molar, out mass, null))
                        {
                            // The plain wrapper gives no code, so a failure is reported as a
                            // generic DllError.
                            statuses.Add(0);
                            molar = mass = double.NaN;
                        }

                        newRows.Add(new SolubilityCurveRow(temperature, pressure, molar, mass, calculator.UserUnits));
                        progress.ReportPoint(i + 1, count, pressureModel, temperatureModel, true);
                    }

                    foreach (var status in statuses)
                        calculator.Messages.Enqueue(status == 0 ? new DllError() : new DllError(status));
                    rows = newRows;
                    OutputValid = true;
                }
            }
            catch (OperationCanceledException)
            {
                WasCancelled = true;
                rows = null;
            }
            catch (Exception)
            {
                calculator.Messages.Enqueue(new DllError());
                rows = null;
            }
        }

        /// <summary>Copies the points of the last valid run into the table.</summary>
        public void UpdateOutputData()
        {
            SolubilityCurveDataTable.Clear();
            if (!OutputValid)
                return;
            foreach (var row in rows)
                SolubilityCurveDataTable.Items.Add(row);
        }

        /// <summary>Converts the table to the new units.</summary>
        public void UpdateUnits(UnitSet unitSet) => SolubilityCurveDataTable.UpdateUnits(unitSet);

        /// <summary>Clears the output.</summary>
        public void Clear() => ClearOutputs();

        /// <summary>Marks the output invalid and empties the table.</summary>
        public void ClearOutputs()
        {
            OutputValid = false;
            SolubilityCurveDataTable.Clear();
        }

        protected void OnPropertyChanged(string name)
            => DllOperation.Notify(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
    }
}
