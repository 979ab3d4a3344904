/*
 * Computes a hydrate equilibrium curve of pressure–temperature points for the user mixture through
 * the native library and presents it as a unit-aware table. Calculator holds the pressure range
 * and point count and checks preconditions in IsValid. Run converts the range to MPa, calls one of
 * two native routines to fill paired pressure and temperature arrays, and records success in
 * OutputValid. UpdateOutputData must follow a successful Run: it turns each pair from kelvin and
 * MPa into a row in user units. UpdateUnits rescales both the range inputs and every row when the
 * user's units change.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading;
using ThermoFAST.Physical;
using ThermoFAST.PureFluid;

namespace ThermoFAST.HydrateEquilibriumCurve
{
    /// <summary>
    /// One curve point, held in the temperature and pressure units recorded with it and rescaled
    /// when those units change.
    /// </summary>
    public class HydrateEquilibriumCurveData : INotifyPropertyChanged
    {
        private Unit temperatureUnit;
        private Unit pressureUnit;
        private double _temperature;
        private double _pressure;

        public event PropertyChangedEventHandler PropertyChanged;

        public double Temperature { get => _temperature; set { _temperature = value; OnPropertyChanged("Temperature"); } }
        public double Pressure { get => _pressure; set { _pressure = value; OnPropertyChanged("Pressure"); } }

        /// <summary>
        /// Inputs arrive in kelvin and MPa and are stored in the user units; for example, 280 K
        /// with Celsius selected is stored as 6.85. The fields are set directly, so construction
        /// raises no events.
        /// </summary>
        public HydrateEquilibriumCurveData(TFCalculator calculator, double temperature, double pressure)
        {
            _temperature = Unit.Convert(temperature, Unit.Kelvin, calculator.UserUnits.TemperatureUnit);
            _pressure = Unit.Convert(pressure, Unit.Megapascals, calculator.UserUnits.PressureUnit);
            temperatureUnit = calculator.UserUnits.TemperatureUnit;
            pressureUnit = calculator.UserUnits.PressureUnit;
        }

        /// <summary>
        /// Converts only a quantity whose unit actually changed, going through the property so
        /// listeners are notified. The unit field is updated after the conversion, so the
        /// conversion still reads the old unit.
        /// </summary>
        public void UpdateUnits(UnitSet unitSet)
        {
            if (temperatureUnit != unitSet.TemperatureUnit)
            {
                Temperature = Unit.Convert(Temperature, temperatureUnit, unitSet.TemperatureUnit);
                temperatureUnit = unitSet.TemperatureUnit;
            }

            if (pressureUnit != unitSet.PressureUnit)
            {
                Pressure = Unit.Convert(Pressure, pressureUnit, unitSet.PressureUnit);
                pressureUnit = unitSet.PressureUnit;
            }
        }

        protected void OnPropertyChanged(string name) => DllOperation.Notify(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));

    }

    public class HydrateEquilibriumCurveDataTable
    {
        private readonly TFCalculator calculator;

        public ObservableCollection<HydrateEquilibriumCurveData> Items { get; } = new NativeObservableCollection<HydrateEquilibriumCurveData>();

        public HydrateEquilibriumCurveDataTable(TFCalculator calculator)
        {
            this.calculator = calculator;
        }


        public void UpdateUnits(UnitSet unitSet)
        {
            foreach (HydrateEquilibriumCurveData data in Items)
            {
                data.UpdateUnits(unitSet);
            }
        }


        public void Clear()
        {
            Items.Clear();
        }

        /// <summary>
        /// The header uses the current user-unit headers, followed by one tab-separated line per
        /// point with temperature first.
        /// </summary>
        public override string ToString()
        {
            string head = $"{calculator.UserUnits.TemperatureHeader}\t{calculator.UserUnits.PressureHeader}";
            string body = "";

            foreach (HydrateEquilibriumCurveData data in Items)
            {
                body += '\n' + $"{Validation.FormatDouble(data.Temperature, string.Empty)}\t{Validation.FormatDouble(data.Pressure, string.Empty)}";
            }

            return head + body;
        }
    }

    public class Calculator : INotifyPropertyChanged
    {
        private readonly TFCalculator calculator;

        private bool _outputValid = false;

        private double _minPressure;
        private double _maxPressure;
        private int _minPoints;
        private Unit _pressureUnit;

        private int _numberComponents;
        public bool WasCancelled { get; private set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public HydrateEquilibriumCurveDataTable HydrateEquilibriumCurveDataTable { get; }

        public double MinPressure { get => _minPressure; set { _minPressure = value; OnPropertyChanged("MinPressure"); } }
        public double MaxPressure { get => _maxPressure; set { _maxPressure = value; OnPropertyChanged("MaxPressure"); } }
        public int MinPoints { get => _minPoints; set { _minPoints = value; OnPropertyChanged("MinPoints"); } }

        /// <summary>
        /// Checks run in order: water present with non-zero weight, mixture valid, then the CPA
        /// fluid model. The first failure stops the checks, so a mixture without water reports only
        /// that message. Each read can enqueue messages again.
        /// </summary>
        public bool IsValid
        {
            get
            {
                bool valid = true;
                Component component = BuiltinComponent.FromName("Water");
                double wt = calculator.UserMixture.ComponentWeight(component);

                if (wt == 0)
                {
                    calculator.Messages.Enqueue(new Message.MixtureDoesNotContainWater());
                    return false;
                }

                if (!calculator.UserMixture.IsValid)
                {
                    return false;
                }

                if (calculator.UserModels.FluidModel.Type != Enum.FluidModelType.Cpa)
                {
                    calculator.Messages.Enqueue(new Message.CPARequiredForHydrates());
                    return false;
                }

                return valid;

            }
        }
        public bool OutputValid { get => _outputValid; set { _outputValid = value; OnPropertyChanged("OutputValid"); } }


        /// <summary>
        /// Filled by the native routine in MPa and K, paired by index, and set to null after a
        /// failed or cancelled run.
        /// </summary>
        private double[] pVals;
        private double[] TVals;
        public Unit PressureUnit { get => _pressureUnit; set { _pressureUnit = value; OnPropertyChanged("PressureUnit"); } }

        public int NumberComponents { get => _numberComponents; set { _numberComponents = value; OnPropertyChanged("NumberComponents"); } }

        public Calculator(TFCalculator calculator)
        {

            this.calculator = calculator;
            PressureUnit = this.calculator.UserUnits.PressureUnit;
            HydrateEquilibriumCurveDataTable = new HydrateEquilibriumCurveDataTable(this.calculator);
        }


        public void Run()
        {
            Run(CancellationToken.None, null);
        }

        /// <summary>
        /// Previous results are reset first, so any early exit leaves OutputValid false. The point
        /// count must pass CurveLimits.ValidatePointCount with bounds 2 and
        /// CurveLimits.MaximumPoints before the library is touched.
        /// </summary>
        public void Run(CancellationToken cancellationToken, Action<CalculationProgress> reportProgress)
        {
            OutputValid = false;
            WasCancelled = false;
            pVals = null;
            TVals = null;

            int nPoints = MinPoints;
            if (!CurveLimits.ValidatePointCount(nPoints, calculator.Messages, 2, "Number of points", CurveLimits.MaximumPoints))
            {
                return;
            }

            CurveProgressMonitor progressMonitor = new CurveProgressMonitor("Hydrate equilibrium", cancellationToken, reportProgress);
            try
            {
                // All native work happens inside the DllOperation.Enter scope, which the using
                // block disposes even on an early return.
                using (DllOperation.Enter(cancellationToken))
                {
                    progressMonitor.CheckCancellation(0);
                    // If the user feed cannot be set, Run returns with OutputValid still false.
                    if (!calculator.TrySetDllUserFeed(false))
                    {
                        return;
                    }

                    // MinPressure and MaxPressure are read as being in the user pressure unit,
                    // which UpdateUnits keeps them in; for example, 50 bar becomes 5 MPa.
                    double minPressureMpa = Unit.Convert(MinPressure, calculator.UserUnits.PressureUnit, Unit.Megapascals);
                    double maxPressureMpa = Unit.Convert(MaxPressure, calculator.UserUnits.PressureUnit, Unit.Megapascals);
                    pVals = new double[nPoints];
                    TVals = new double[nPoints];
                    int code = 0;

                    // The progress variant is used only when the monitor is enabled, and the
                    // monitor's callback is handed to it.
                    if (progressMonitor.Enabled)
                    {
                        Dll.Subroutine.tf_hydrate_equilibrium_curve_progress_c(ref minPressureMpa, ref maxPressureMpa, ref nPoints, pVals, TVals, progressMonitor.Callback, ref code);
                    }
                    else
                    {
                        Dll.Subroutine.tf_find_hydrate_equilibrium_curve_c(ref minPressureMpa, ref maxPressureMpa, ref nPoints, pVals, TVals, ref code);
                    }
                    // Keeps the monitor, and so its callback, reachable until the native call has
                    // returned, so the garbage collector cannot reclaim the delegate mid-call.
                    GC.KeepAlive(progressMonitor);
                    // The cancellation check sees the returned code before it is interpreted; any
                    // other non-zero code is queued as a DllError carrying that code.
                    progressMonitor.CheckCancellation(code);

                    if (code == 0)
                    {
                        OutputValid = true;
                    }
                    else
                    {
                        calculator.Messages.Enqueue(new Message.DllError(code));
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // A cancelled run queues no message; it only marks WasCancelled and drops the
                // arrays.
                WasCancelled = true;
                pVals = null;
                TVals = null;
            }
            catch (Exception)
            {
                // Any other exception is reported as a generic DllError, and partial arrays are
                // dropped.
                calculator.Messages.Enqueue(new Message.DllError());
                pVals = null;
                TVals = null;
            }

        }

        /// <summary>
        /// Clears the table first, then adds rows only if the last Run succeeded, pairing TVals[i]
        /// with pVals[i].
        /// </summary>
        public void UpdateOutputData()
        {
            HydrateEquilibriumCurveDataTable.Clear();
            if (OutputValid)
            {
                for (int i = 0; i < TVals.Length; i++)
                {
                    HydrateEquilibriumCurveDataTable.Items.Add(new HydrateEquilibriumCurveData(calculator, TVals[i], pVals[i]));
                }
            }
        }
        public void Clear()
        {
            ClearOutputs();
        }
        /// <summary>
        /// Leaves the pressure range and point count untouched; only the results are discarded.
        /// </summary>
        public void ClearOutputs()
        {
            OutputValid = false;
            HydrateEquilibriumCurveDataTable.Clear();
        }

        /// <summary>
        /// The range inputs are converted only when the pressure unit changed. The call is then
        /// passed on to the table, whose rows check both units themselves.
        /// </summary>
        public void UpdateUnits(UnitSet unitSet)
        {
            if (PressureUnit != unitSet.PressureUnit)
            {
                MinPressure = Unit.Convert(MinPressure, PressureUnit, unitSet.PressureUnit);
                MaxPressure = Unit.Convert(MaxPressure, PressureUnit, unitSet.PressureUnit);
                PressureUnit = unitSet.PressureUnit;
            }

            HydrateEquilibriumCurveDataTable.UpdateUnits(unitSet);
        }
        protected void OnPropertyChanged(string name) => DllOperation.Notify(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
    }
}
