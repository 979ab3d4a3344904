/*
 * Holds the solid formation (SFE) tuning table and runs its calculations. Pasted tab-separated
 * text becomes rows of weight, temperature, pressure and two composition values, optionally
 * followed by a calculated temperature and solubility. CalculateTemperature and
 * CalculateSolubility fill one calculated column per row using the current SFE BIP. Called
 * directly, they work on Items; given a sender, they act as a BackgroundWorker DoWork handler on
 * ItemsAsync, reporting progress and stopping on cancellation. Saving and loading use the shared
 * dataset format with its five-column layout.
 */
namespace ThermoFAST.Tuning
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;

    public class SfeDataTable : TuningDataTable
    {
        public SfeDataTable(TFCalculator calculator) : base(calculator) { }

        public override void PopulateFromString(string data)
        {
            // Pasting replaces the table rather than appending to it.
            Clear();
            foreach (var line in data.Split('\n'))
            {
                var parts = line.Split('\t');
                // This returns instead of skipping, so no lines after the first short one are
                // read. A trailing newline produces an empty last line, which ends the loop at
                // that point.
                if (parts.Length < 5) return;
                // Uses the current-culture parse, unlike LoadDataset. A line whose first five
                // fields do not all parse, such as the "Weight" header line that ToString emits,
                // is skipped.
                if (double.TryParse(parts[0], out double weight) &&
                    double.TryParse(parts[1], out double temperature) &&
                    double.TryParse(parts[2], out double pressure) &&
                    double.TryParse(parts[3], out double composition1) &&
                    double.TryParse(parts[4], out double composition2))
                {
                    // NaN means "not calculated" and is kept when the pasted line has no result
                    // columns.
                    double calculatedTemperature = double.NaN;
                    double calculatedSolubility = double.NaN;
                    // With five or six fields both calculated values stay NaN, and a sixth field
                    // is ignored. With seven or more fields, both result columns must parse or the
                    // row is dropped.
                    if (parts.Length < 7 ||
                        (double.TryParse(parts[5], out calculatedTemperature) &&
                         double.TryParse(parts[6], out calculatedSolubility)))
                    {
                        Items.Add(new TuningData(weight, temperature, pressure, composition1, composition2)
                                  { CalculatedTemperature = calculatedTemperature, CalculatedSolubility = calculatedSolubility });
                    }
                }
            }
        }
        public override string ToString() => FormatDataset(false, static value => Validation.FormatDouble(value, string.Empty));
        /// <summary>
        /// A non-null sender switches to ItemsAsync even if it is not a BackgroundWorker; in that
        /// case worker is null and no progress is reported.
        /// </summary>
        public void CalculateTemperature(object sender = null, DoWorkEventArgs e = null)
        {
            bool async = sender is not null;
            IList<TuningData> items = async ? ItemsAsync : Items;
            // The BIP is read once before the loop, so every point in one run uses the same value.
            double bip = calculator.TuningCalculator.CurrentSfeBip;
            BackgroundWorker worker = sender as BackgroundWorker;
            for (int i = 0; i < items.Count; i++)
            {
                if (async && worker is not null && worker.CancellationPending)
                {
                    if (e is not null) e.Cancel = true;
                    return;
                }
                // Integer percentage: with 4 points, point i = 1 reports 25 before calculating and
                // 50 after.
                worker?.ReportProgress((100 * i) / items.Count, new CalculationProgress($"Solid formation temperature: calculating point {i + 1} of {items.Count}", i, items.Count));
                if (Calculator.CheckCancellation(worker, e)) return;
                var item = items[i];
                // SfeCalculatedTemperature takes compositions before the measured temperature,
                // which is passed last; SfeCalculatedSolubility takes temperature before the
                // compositions.
                item.CalculatedTemperature = calculator.TuningCalculator.SfeCalculatedTemperature(
                    bip, item.Pressure, item.LiquidComposition1, item.LiquidComposition2, item.Temperature);
                worker?.ReportProgress((100 * (i + 1)) / items.Count, new CalculationProgress($"Solid formation temperature: completed point {i + 1} of {items.Count}", i + 1, items.Count));
                if (Calculator.CheckCancellation(worker, e)) return;
            }
        }
        /// <summary>
        /// Mirrors CalculateTemperature step for step, but writes CalculatedSolubility.
        /// </summary>
        public void CalculateSolubility(object sender = null, DoWorkEventArgs e = null)
        {
            bool async = sender is not null;
            IList<TuningData> items = async ? ItemsAsync : Items;
            double bip = calculator.TuningCalculator.CurrentSfeBip;
            BackgroundWorker worker = sender as BackgroundWorker;
            for (int i = 0; i < items.Count; i++)
            {
                if (async && worker is not null && worker.CancellationPending)
                {
                    if (e is not null) e.Cancel = true;
                    return;
                }
                worker?.ReportProgress((100 * i) / items.Count, new CalculationProgress($"Solubility: calculating point {i + 1} of {items.Count}", i, items.Count));
                if (Calculator.CheckCancellation(worker, e)) return;
                var item = items[i];
                item.CalculatedSolubility = calculator.TuningCalculator.SfeCalculatedSolubility(
                    bip, item.Pressure, item.Temperature, item.LiquidComposition1, item.LiquidComposition2);
                worker?.ReportProgress((100 * (i + 1)) / items.Count, new CalculationProgress($"Solubility: completed point {i + 1} of {items.Count}", i + 1, items.Count));
                if (Calculator.CheckCancellation(worker, e)) return;
            }
        }
        /// <summary>
        /// false selects the five-column SFE layout for both the header check and the written
        /// columns.
        /// </summary>
        public void Save(string fileName) => SaveDataset(fileName, false);
        public void Load(string fileName) => LoadDataset(fileName, false);
    }
}
