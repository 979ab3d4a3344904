/*
 * Presents precipitation curve points as a bindable table whose headers follow the calculator's
 * current user units. ToString writes tab-separated text with one line per point. UpdateUnits
 * converts every point before announcing the three headers, so views show matching values and
 * units.
 */
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using ThermoFAST.Physical;

namespace ThermoFAST.PrecipitationCurve
{
    public class PrecipitationCurveDataTable : INotifyPropertyChanged
    {
        private readonly TFCalculator calculator;

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<PrecipitationCurveData> Items { get; } = new NativeObservableCollection<PrecipitationCurveData>();

        public string PressureHeader => $"Pressure / {calculator.UserUnits.PressureUnit}";

        public string TemperatureHeader => $"Temperature / {calculator.UserUnits.TemperatureUnit}";

        /// <summary>
        /// The percentage column follows each row's SolidPercentComposition, so it shows mole or
        /// weight percent according to that row's unit.
        /// </summary>
        public string PercentCompositionHeader => $"Fraction of solids precipitated / {this.calculator.UserUnits.PercentCompositionUnit}";

        public PrecipitationCurveDataTable(TFCalculator calculator)
        {
            this.calculator = calculator;
        }

        /// <summary>
        /// With no items, the result is just the header line.
        /// </summary>
        public override string ToString()
        {
            string table =
                TemperatureHeader + "\t"
                + PressureHeader + "\t"
                + PercentCompositionHeader;

            foreach (var row in Items)
            {
                table += "\n" + Validation.FormatDouble(row.Temperature,string.Empty) + "\t"
                            + Validation.FormatDouble(row.Pressure, string.Empty) + "\t"
                            + Validation.FormatDouble(row.SolidPercentComposition, string.Empty);
            }

            return table;
        }

        public void UpdateUnits(UnitSet unitSet)
        {

            foreach (var row in Items)
            {
                row.UpdateUnits(unitSet);
            }
            OnPropertyChanged(nameof(PressureHeader));
            OnPropertyChanged(nameof(TemperatureHeader));
            OnPropertyChanged(nameof(PercentCompositionHeader));
        }

        /// <summary>
        /// Removes the points only; the headers come from the calculator and need no reset.
        /// </summary>
        public void Clear()
        {
            Items.Clear();
        }

        public void OnPropertyChanged(string name)
        {
            DllOperation.Notify(() =>
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
        }
    }
}
