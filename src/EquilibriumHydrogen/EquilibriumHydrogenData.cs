/*
 * Computes equilibrium ortho/para hydrogen ratios over an evenly spaced temperature range and
 * holds the results for display. Calculator.Run opens one DllOperation scope for the whole sweep.
 * It clears earlier output, checks the point count and the temperature limits, converts the limits
 * to kelvin and calls the native ratio routine once per point. It converts each temperature back
 * to the user unit and adds a row. A native failure ends the sweep with a message and leaves
 * OutputValid false. UpdateUnits converts the stored rows and the limits when the temperature unit
 * changes. Collection and property change events go through DllOperation.Notify.
 */
using ThermoFAST.Physical;
using System.Collections.Specialized;
using System.ComponentModel;
using Enums = ThermoFAST.Enum;
using Message = ThermoFAST.Message;
using Mixture = ThermoFAST.Mixture;
using PureFluid = ThermoFAST.PureFluid;
using Serialization = ThermoFAST.Serialization;
using Unit = ThermoFAST.Physical.Unit;
using Subroutine = ThermoFAST.Dll.Subroutine;
using System;
using System.Collections.ObjectModel;

namespace ThermoFAST.EquilibriumHydrogen
{
    public class EquilibriumHydrogenData : INotifyPropertyChanged
    {
        private double _temperature;
        private double _orthoParaRatio;
        private double _orthoFraction;
        private double _paraFraction;

        public double Temperature { get => _temperature; set { _temperature = value; OnPropertyChanged(nameof(Temperature)); } }
        public double OrthoParaRatio { get => _orthoParaRatio; set { _orthoParaRatio = value; OnPropertyChanged(nameof(OrthoParaRatio)); } }
        public double OrthoFraction { get => _orthoFraction; set { _orthoFraction = value; OnPropertyChanged(nameof(OrthoFraction)); } }
        public double ParaFraction { get => _paraFraction; set { _paraFraction = value; OnPropertyChanged(nameof(ParaFraction)); } }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The fractions are derived once, here. For a ratio of 3, the ortho fraction is 3/4 = 0.75
        /// and the para fraction is 1/4 = 0.25. The setters do not recompute them, so setting
        /// OrthoParaRatio later leaves them as they are.
        /// </summary>
        public EquilibriumHydrogenData(double temperature, double ratio)
        {
            _temperature = temperature;
            _orthoParaRatio = ratio;
            _orthoFraction = ratio / (1 + ratio);
            _paraFraction = 1 / (1 + ratio);
        }

        protected void OnPropertyChanged(string name)
        {
            DllOperation.Notify(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
        }
    }

    /// <summary>
    /// Both overrides route notifications through DllOperation.Notify, as the row objects do.
    /// </summary>
    public class EquilibriumHydrogenDataTable : ObservableCollection<EquilibriumHydrogenData>
    {
        private readonly TFCalculator calculator;

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs args)
        {
            DllOperation.Notify(() => base.OnCollectionChanged(args));
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            DllOperation.Notify(() => base.OnPropertyChanged(args));
        }

        /// <summary>
        /// The header uses the calculator's current user unit, not the Calculator's
        /// TemperatureUnit, so it can differ from the row values until UpdateUnits has run.
        /// </summary>
        public string TemperatureHeader { get => $"Temperature / {calculator.UserUnits.TemperatureUnit}"; }

        public EquilibriumHydrogenDataTable(TFCalculator calculator)
        {
            this.calculator = calculator;
        }

        public override string ToString()
        {
            string result = TemperatureHeader + "\tOrtho-Para Ratio\tOrtho Fraction\tPara Fraction";
            foreach (EquilibriumHydrogenData row in this)
            {
                result += $"\n{Validation.FormatDouble(row.Temperature)}\t{Validation.FormatDouble(row.OrthoParaRatio)}\t{Validation.FormatDouble(row.OrthoFraction)}\t{Validation.FormatDouble(row.ParaFraction)}";
            }
            return result;
        }
    }

    public class Calculator : INotifyPropertyChanged
    {
        private readonly TFCalculator calculator;

        private bool _outputValid;
        private double _minTemperature;
        private double _maxTemperature;
        private Unit _temperatureUnit;
        private int _numberOfPoints;

        public EquilibriumHydrogenDataTable EquilibriumHydrogenDataTable { get; }

        public bool OutputValid { get => _outputValid; set { _outputValid = value; OnPropertyChanged(nameof(OutputValid)); } }
        public double MinTemperature { get => _minTemperature; set { _minTemperature = value; OnPropertyChanged(nameof(MinTemperature)); } }
        public double MaxTemperature { get => _maxTemperature; set { _maxTemperature = value; OnPropertyChanged(nameof(MaxTemperature)); } }
        public Unit TemperatureUnit { get => _temperatureUnit; set { _temperatureUnit = value; OnPropertyChanged(nameof(TemperatureUnit)); } }
        public int NumberOfPoints
        {
            get => _numberOfPoints;
            set
            {
                _numberOfPoints = value;
                OnPropertyChanged(nameof(NumberOfPoints));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The defaults are 10 K to 300 K with 50 points, converted into the user's temperature
        /// unit.
        /// </summary>
        public Calculator(TFCalculator calculator)
        {
            this.calculator = calculator;
            TemperatureUnit = this.calculator.UserUnits.TemperatureUnit;
            MinTemperature = Unit.Convert(10, Unit.Kelvin, this.calculator.UserUnits.TemperatureUnit);
            MaxTemperature = Unit.Convert(300, Unit.Kelvin, this.calculator.UserUnits.TemperatureUnit);
            NumberOfPoints = 50;

            EquilibriumHydrogenDataTable = new EquilibriumHydrogenDataTable(this.calculator);
        }

        public void Run()
        {
            using (DllOperation.Enter())
            RunCore();
        }

        private void RunCore()
        {
            // Output is reset first, so any early return leaves an empty table and OutputValid
            // false.
            OutputValid = false;
            EquilibriumHydrogenDataTable.Clear();

            int n = NumberOfPoints;
            // At least 2 points are required, because the spacing below divides by n - 1.
            if (!CurveLimits.ValidatePointCount(n, calculator.Messages, 2, "Number of points", CurveLimits.MaximumPoints)) return;

            // The limits are kept in the user unit and converted to kelvin here, because the
            // native routine is given kelvin values.
            double t1 = Unit.Convert(MinTemperature, calculator.UserUnits.TemperatureUnit, Unit.Kelvin);
            double t2 = Unit.Convert(MaxTemperature, calculator.UserUnits.TemperatureUnit, Unit.Kelvin);
            // The negated comparisons also reject NaN, because any comparison with NaN is false.
            if (!(t1 > 0) || !(t2 > t1) || double.IsInfinity(t1) || double.IsInfinity(t2))
            {
                calculator.Messages.Enqueue(new Message.InvalidPhysicalQuantity("Enter finite temperatures above absolute zero, with the maximum greater than the minimum."));
                return;
            }

            // For 10 K to 300 K with 50 points, delta = 290 / 49, about 5.918 K.
            double delta = (t2 - t1) / (n - 1);
            double temperature = t1;
            double ratio = double.NaN;
            // This status is not reset inside the loop, and each nonzero value it holds after a
            // call ends the sweep.
            int outputStatus = 0;
            for (int i = 0; i < n; i++)
            {
                try
                {
                    Subroutine.tf_eqh2_ratio_c(ref temperature, ref ratio, ref outputStatus);
                }
                catch
                {
                    calculator.Messages.Enqueue(new Message.DllError());
                    OutputValid = false;
                    return;
                }
                if (outputStatus != 0)
                {
                    calculator.Messages.Enqueue(new Message.DllError(outputStatus));
                    OutputValid = false;
                    return;
                }

                double t = Unit.Convert(temperature, Unit.Kelvin, calculator.UserUnits.TemperatureUnit);
                EquilibriumHydrogenDataTable.Add(new EquilibriumHydrogenData(t, ratio));
                // The temperature is built up by adding delta each time, so rounding can make the
                // last point differ slightly from the entered maximum.
                temperature += delta;
            }

            OutputValid = true;
        }

        public void UpdateUnits(UnitSet unitSet)
        {
            // Nothing is converted when the unit is unchanged, so calling this again with the same
            // set changes nothing.
            if (TemperatureUnit != unitSet.TemperatureUnit)
            {
                foreach (EquilibriumHydrogenData row in EquilibriumHydrogenDataTable)
                {
                    row.Temperature = Unit.Convert(row.Temperature, TemperatureUnit, unitSet.TemperatureUnit);
                }
                MinTemperature = Unit.Convert(MinTemperature, TemperatureUnit, unitSet.TemperatureUnit);
                MaxTemperature = Unit.Convert(MaxTemperature, TemperatureUnit, unitSet.TemperatureUnit);
                // The unit is updated last, because the conversions above need the old unit as
                // their source.
                TemperatureUnit = unitSet.TemperatureUnit;
            }
        }

        protected void OnPropertyChanged(string name)
        {
            DllOperation.Notify(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
        }
    }
}
