/*
 * Turns progress events from a native curve calculation into immutable CalculationProgress reports
 * and links both to cancellation. CurveProgressMonitor exposes OnNativeProgress as Callback. Each
 * event is checked against the token, formatted into a message and passed to the report action
 * through DllOperation.Report. Failures inside the callback are stored and signalled through its
 * cancel argument instead of being thrown. The next CheckCancellation call then rethrows them.
 */
using System;
using System.Threading;
using static ThermoFAST.Dll.Subroutine;
namespace ThermoFAST
{
    /// <summary>Progress reported while a potentially long calculation is running.</summary>
    public sealed class CalculationProgress
    {
        /// <summary>User-readable description of the current calculation stage.</summary>
        public string Message { get; }
        /// <summary>Number of completed work items.</summary>
        public int Current { get; }
        /// <summary>Total number of work items. Zero means indeterminate progress.</summary>
        public int Total { get; }
        /// <summary>Whether <see cref="Current"/> and <see cref="Total"/> describe a known amount of work.</summary>
        public bool IsDeterminate => Total > 0;
        /// <summary>Initializes an immutable progress report.</summary>
        public CalculationProgress(string message, int current = 0, int total = 0)
        {
            Message = message;
            Current = current;
            Total = total;
        }
    }
    internal sealed class CurveProgressMonitor
    {
        private readonly CancellationToken _token;
        private readonly Action<CalculationProgress> _report;
        private readonly string _name;
        /// <summary>
        /// Set when reporting or a callback step fails; once set, every later CheckCancellation
        /// throws, so the failure survives even though the native callback never throws.
        /// </summary>
        private Exception _callbackError;
        public int Point { get; set; }
        public int Points { get; set; }
        public ProgressCurve Callback { get; }
        /// <summary>
        /// False only when the token cannot be cancelled and no report action was given.
        /// </summary>
        public bool Enabled => _token.CanBeCanceled || _report != null;

        public CurveProgressMonitor(string name, CancellationToken token, Action<CalculationProgress> report)
        {
            _name = name;
            _token = token;
            _report = report;
            Callback = OnNativeProgress;
        }

        /// <summary>
        /// Checks a stored callback failure first, then the token, then a status of 1, which counts
        /// as cancellation even when the token was not cancelled.
        /// </summary>
        public void CheckCancellation(int status = 0)
        {
            if (_callbackError != null)
                throw new InvalidOperationException("Progress callback failed", _callbackError);

            _token.ThrowIfCancellationRequested();
            if (status == 1)
                throw new OperationCanceledException(_token);
        }

        public void ReportPoint(int current, int total, double pressure, double temperature, bool completed = false)
        {
            CheckCancellation();
            var condition = double.IsNaN(temperature)
                ? $"p = {pressure:G6} MPa"
                : $"T = {temperature:G6} K, p = {pressure:G6} MPa";
            // Current counts finished points: point 3 of 10 still calculating gives Current 2 of
            // 10, and the same point completed gives Current 3.
            Report(new CalculationProgress(
                $"{_name}: {(completed ? "completed" : "calculating")} point [{current} of {total}] ({condition})",
                completed ? current : current - 1, total));
            // Checking again catches a cancellation requested while the report action ran.
            CheckCancellation();
        }

        void Report(CalculationProgress progress)
        {
            // The exception is stored before rethrowing, so a later CheckCancellation still fails
            // even if a caller swallows the wrapper.
            try { DllOperation.Report(_report, progress); }
            catch (Exception ex) { _callbackError = ex; throw new InvalidOperationException("Progress callback failed", ex); }
        }

        private void OnNativeProgress(ref int eventId, ref int current, ref int total, ref double pressure, ref double temperature, ref int cancel)
        {
            // No exception leaves this handler: token cancellation only sets cancel to 1, and any
            // other failure is stored and also sets cancel to 1.
            try
            {
                CheckCancellation();
                // Event 1 reports a point in progress and event 2 the same point completed; event
                // 0 only runs the cancellation checks.
                if (eventId == 1 || eventId == 2)
                {
                    ReportPoint(current, total, pressure, temperature, eventId == 2);
                }
                else if (eventId != 0)
                {
                    // With Points set, position comes from Point and Points and the stage names
                    // the flash counter; otherwise the native counters are used, and event 4 means
                    // refining while any other event means bracketing.
                    var point = Points > 0 ? Point : current;
                    var totalPoints = Points > 0 ? Points : total;
                    var stage = Points <= 0
                        ? eventId == 4 ? "refining equilibrium temperature" : "bracketing equilibrium temperature"
                        : $"solubility search, flash {current}";
                    Report(new CalculationProgress(
                        $"{_name}: {stage} [{point} of {totalPoints}] (T = {temperature:G6} K, p = {pressure:G6} MPa)",
                        point - 1, totalPoints));
                }
                CheckCancellation();
            }
            catch (OperationCanceledException) when (_token.IsCancellationRequested) { cancel = 1; }
            catch (Exception ex) { _callbackError = ex; cancel = 1; }
        }
    }
}
