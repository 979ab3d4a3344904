/*
 * Computes a solid precipitation curve through the native library and turns the result into table
 * rows in the user's units. Run converts the solid-formation pressure and temperature limits to
 * megapascals and kelvin. It then fills a four-row point buffer, either through a
 * progress-reporting native call or through the wrapper, and sets OutputValid only on success.
 * UpdateOutputData must follow Run, because it reads the buffer and point count that Run leaves
 * behind. The table stays empty when the last run failed or was cancelled.
 */
using System;
using System.Text;
using System.ComponentModel;
using ThermoFAST.PureFluid;
using ThermoFAST.Mixture;
using ThermoFAST.Dll;
using ThermoFAST.Message;
using ThermoFAST.Physical;

namespace ThermoFAST.PrecipitationCurve
{
    public class Calculator : INotifyPropertyChanged
    {
        private readonly TFCalculator calculator;
        private bool _outputValid, _waxOnly;
        /// <summary>
        /// Requested point count, 100 unless changed; nPoints holds the count used by the last run
        /// and is passed to the native routine by reference.
        /// </summary>
        private int _pointCount = 100;
        private int nPoints;
        /// <summary>
        /// Rows 0 to 3 hold temperature in kelvin, pressure in megapascals, liquid weight fraction
        /// and incipient weight fraction, with one column per point.
        /// </summary>
        private double[,] points;

        // Events
        public event PropertyChangedEventHandler PropertyChanged;

        public bool WasCancelled { get; private set; }

        /// <summary>
        /// The precipitation curve table
        /// </summary>
        public PrecipitationCurveDataTable PrecipitationCurveDataTable { get; }
    

        public bool OutputValid
        {
            get => _outputValid;
            // Unlike MixtureComponent's setters, these notify on every assignment, even when the
            // value is unchanged.
            set
            {
                _outputValid = value;
                OnPropertyChanged("OutputValid");
            }
        }

        public int PointCount
        {
            get => _pointCount;
            set
            {
                _pointCount = value;
                OnPropertyChanged("PointCount");
            }
        }

        public bool WaxOnly
        {
            get => _waxOnly;
            set
            {
                _waxOnly = value;
                OnPropertyChanged("WaxOnly");
            }
        }

        public Calculator(TFCalculator calculator)
        {
            this.calculator = calculator;
            PrecipitationCurveDataTable = new PrecipitationCurveDataTable(calculator);
        }

        public void Run()
        {
            Run(System.Threading.CancellationToken.None, null);
        }

        public void Run(System.Threading.CancellationToken cancellationToken, Action<CalculationProgress> reportProgress)
        {
            // Earlier results are discarded first, so every early return below leaves OutputValid
            // false.
            OutputValid = false;
            WasCancelled = false;
            points = null;

            int chartPoints = PointCount;
            // An invalid count queues a message and stops before DllOperation.Enter is called.
            if (!CurveLimits.ValidatePointCount(chartPoints, calculator.Messages, 1, "Number of points", CurveLimits.MaximumPoints))
            {
                return;
            }

            var progress = new CurveProgressMonitor("Solid precipitation", cancellationToken, reportProgress);
            try
            {
                using (DllOperation.Enter(cancellationToken))
                {
                    progress.CheckCancellation();
                    // The user feed must be set in the native library before the curve call; if
                    // that fails, Run returns with OutputValid false.
                    if (!calculator.TrySetDllUserFeed(false))
                    {
                        return;
                    }

                    double minPressure = Unit.Convert(calculator.SolidCalculator.SolidFormationMinPressure, calculator.UserUnits.PressureUnit, Unit.Megapascals);
                    double maxPressure = Unit.Convert(calculator.SolidCalculator.SolidFormationMaxPressure, calculator.UserUnits.PressureUnit, Unit.Megapascals);

                    double minTemperature = Unit.Convert(calculator.SolidCalculator.SolidFormationMinTemperature, calculator.UserUnits.TemperatureUnit, Unit.Kelvin);
                    double maxTemperature = Unit.Convert(calculator.SolidCalculator.SolidFormationMaxTemperature, calculator.UserUnits.TemperatureUnit, Unit.Kelvin);

                    nPoints = chartPoints;

                    // With progress enabled, the native routine is called directly with the
                    // monitor's callback; otherwise the wrapper fills points and queues its own
                    // messages.
                    if (progress.Enabled)
                    {
                        int waxOnly = Convert.ToInt32(WaxOnly);
                        int errorCode = 0;
                        points = new double[4, nPoints];
                        Subroutine.tf_solid_precipitation_curve_progress_c(ref minPressure, ref maxPressure, ref minTemperature, ref maxTemperature, ref nPoints, ref waxOnly, points, progress.Callback, ref errorCode);
                        // Keeps the monitor, and with it the callback handed to native code,
                        // reachable until the call has returned.
                        GC.KeepAlive(progress);
                        // Runs before the error-code test, so an OperationCanceledException thrown
                        // here ends in the cancellation handler instead of producing a DllError
                        // message.
                        progress.CheckCancellation(errorCode);
                        if (errorCode != 0)
                        {
                            calculator.Messages.Enqueue(new DllError(errorCode));
                            return;
                        }
                    }
                    else if (!Wrapper.SolidPrecipitationCurve(minPressure, maxPressure, minTemperature, maxTemperature, nPoints, WaxOnly, out points, calculator.Messages))
                    {
                        return;
                    }

                    OutputValid = true;
                }
            }
            catch (OperationCanceledException)
            {
                // The partial buffer is dropped, and OutputValid is still false at this point.
                WasCancelled = true;
                points = null;
            }
            catch (Exception)
            {
                // Any other failure becomes a generic DllError message instead of propagating to
                // the caller.
                calculator.Messages.Enqueue(new DllError());
                points = null;
            }
        }

        public void UpdateOutputData()
        {
            PrecipitationCurveDataTable.Clear();
            if (OutputValid)
            {
                for (int i = 0; i < nPoints; i++)
                {
                    // Columns whose temperature is exactly zero are skipped; for example, 100
                    // columns with 3 zero temperatures give 97 rows.
                    if (points[0, i] != 0)
                    {
                        double temperature = Unit.Convert(points[0, i], Unit.Kelvin, calculator.UserUnits.TemperatureUnit);
                        double pressure = Unit.Convert(points[1, i], Unit.Megapascals, calculator.UserUnits.PressureUnit);
                        double liquidWeight = points[2, i] * 100; // Convert to percent
                        double incipientWeight = points[3, i] * 100; // Convert to percent

                        var pcData = new PrecipitationCurveData(temperature, pressure, liquidWeight, incipientWeight, calculator.UserUnits.TemperatureUnit, calculator.UserUnits.PressureUnit, calculator.UserUnits.PercentCompositionUnit);

                        PrecipitationCurveDataTable.Items.Add(pcData);
                    }
                }
            }
        }

        public void UpdateUnits(UnitSet unitSet)
        {
            PrecipitationCurveDataTable.UpdateUnits(unitSet);
        }

        public void Clear()
        {
            ClearOutputs();
        }

        /// <summary>
        /// Clears the flag and the table but leaves points and nPoints; with OutputValid false,
        /// UpdateOutputData ignores them.
        /// </summary>
        public void ClearOutputs()
        {
            OutputValid = false;
            PrecipitationCurveDataTable.Clear();
        }

        protected void OnPropertyChanged(string name)
        {
            DllOperation.Notify(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
        }
    }
}
