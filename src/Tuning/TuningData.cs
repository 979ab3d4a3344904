/*
 * Represents one measured data point for tuning a binary mixture: weight, temperature, pressure
 * and the liquid, vapour and overall compositions, plus the model's calculated temperature and
 * solubility. Each composition pair is kept complementary: setting either side stores value and 1
 * − value, and a value outside [0, 1] sets both sides to NaN. Changing pressure or any composition
 * discards the calculated values unless the static UnitsUpdating flag is set. Every change is
 * announced through DllOperation.Notify, including the dependent residual properties.
 */
using System.ComponentModel;

namespace ThermoFAST.Tuning
{
    public class TuningData : INotifyPropertyChanged
    {
        /// <summary>
        /// NaN marks a value as not entered. IsEmpty and FormatDouble rely on this, so the fields
        /// start as NaN rather than zero.
        /// </summary>
        private double _weight = double.NaN, _temperature = double.NaN, _pressure = double.NaN;
        private double _liquidComposition1 = double.NaN, _liquidComposition2 = double.NaN;
        private double _vapourComposition1 = double.NaN, _vapourComposition2 = double.NaN;
        private double _overallComposition1 = double.NaN, _overallComposition2 = double.NaN;
        private double _calculatedTemperature = double.NaN, _calculatedSolubility = double.NaN;
        private string _dataSource;
        /// <summary>
        /// This flag is static and shared by all instances. While it is true, the pressure and
        /// composition setters leave the calculated values in place. Callers set it and reset it
        /// around a rewrite of the inputs.
        /// </summary>
        public static bool UnitsUpdating = false;

        public event PropertyChangedEventHandler PropertyChanged;

        public double Weight
        {
            get { return _weight; }
            set { _weight = value; OnPropertyChanged("Weight"); }
        }

        public double Temperature
        {
            get { return _temperature; }
            // Also notifies TemperatureResidual, because that derived value reads Temperature.
            set { _temperature = value; OnPropertyChanged("Temperature"); OnPropertyChanged("TemperatureResidual"); }
        }

        public double Pressure
        {
            get { return _pressure; }
            set
            {
                _pressure = value;
                // A new pressure discards results computed at the old one, except while
                // UnitsUpdating is set.
                if (!UnitsUpdating)
                {
                    this.CalculatedTemperature = double.NaN;
                    this.CalculatedSolubility = double.NaN;
                }
                OnPropertyChanged("Pressure");
            }
        }

        public double LiquidComposition1
        {
            get { return _liquidComposition1; }
            set
            {
                // NaN fails both comparisons, so a NaN input also takes the else branch. Example:
                // 0.3 stores 0.3 and 0.7, while 1.2 stores NaN and NaN.
                if (0 <= value && value <= 1)
                {
                    _liquidComposition1 = value;
                    _liquidComposition2 = 1 - value;
                }
                else
                {
                    _liquidComposition1 = double.NaN;
                    _liquidComposition2 = double.NaN;
                }
                if (!UnitsUpdating)
                {
                    this.CalculatedTemperature = double.NaN;
                    this.CalculatedSolubility = double.NaN;
                }
                // Both sides of the pair have changed, so both are notified.
                OnPropertyChanged("LiquidComposition1");
                OnPropertyChanged("LiquidComposition2");
            }
        }

        public double LiquidComposition2
        {
            get { return _liquidComposition2; }
            set
            {
                // Mirror of LiquidComposition1: setting 0.25 here stores 0.75 for component 1.
                if (0 <= value && value <= 1)
                {
                    _liquidComposition1 = 1 - value;
                    _liquidComposition2 = value;
                }
                else
                {
                    _liquidComposition1 = double.NaN;
                    _liquidComposition2 = double.NaN;
                }
                if (!UnitsUpdating)
                {
                    this.CalculatedTemperature = double.NaN;
                    this.CalculatedSolubility = double.NaN;
                }
                OnPropertyChanged("LiquidComposition1");
                OnPropertyChanged("LiquidComposition2");
            }
        }

        public double VapourComposition1
        {
            get { return _vapourComposition1; }
            set
            {
                // Follows the same complement and clearing rules as the liquid pair.
                if (0 <= value && value <= 1)
                {
                    _vapourComposition1 = value;
                    _vapourComposition2 = 1 - value;
                }
                else
                {
                    _vapourComposition1 = double.NaN;
                    _vapourComposition2 = double.NaN;
                }
                if (!UnitsUpdating)
                {
                    this.CalculatedTemperature = double.NaN;
                    this.CalculatedSolubility = double.NaN;
                }
                OnPropertyChanged("VapourComposition1");
                OnPropertyChanged("VapourComposition2");
            }
        }

        public double VapourComposition2
        {
            get { return _vapourComposition2; }
            set
            {
                if (0 <= value && value <= 1)
                {
                    _vapourComposition1 = 1 - value;
                    _vapourComposition2 = value;
                }
                else
                {
                    _vapourComposition1 = double.NaN;
                    _vapourComposition2 = double.NaN;
                }
                if (!UnitsUpdating)
                {
                    this.CalculatedTemperature = double.NaN;
                    this.CalculatedSolubility = double.NaN;
                }
                OnPropertyChanged("VapourComposition1");
                OnPropertyChanged("VapourComposition2");
            }
        }

        public double OverallComposition1
        {
            get { return _overallComposition1; }
            set
            {
                // The overall pair follows the same rules, e.g. 1.0 stores 1 and 0.
                if (0 <= value && value <= 1)
                {
                    _overallComposition1 = value;
                    _overallComposition2 = 1 - value;
                }
                else
                {
                    _overallComposition1 = double.NaN;
                    _overallComposition2 = double.NaN;
                }
                if (!UnitsUpdating)
                {
                    this.CalculatedTemperature = double.NaN;
                    this.CalculatedSolubility = double.NaN;
                }
                OnPropertyChanged("OverallComposition1");
                OnPropertyChanged("OverallComposition2");
            }
        }

        public double OverallComposition2
        {
            get { return _overallComposition2; }
            set
            {
                if (0 <= value && value <= 1)
                {
                    _overallComposition1 = 1 - value;
                    _overallComposition2 = value;
                }
                else
                {
                    _overallComposition1 = double.NaN;
                    _overallComposition2 = double.NaN;
                }
                if (!UnitsUpdating)
                {
                    this.CalculatedTemperature = double.NaN;
                    this.CalculatedSolubility = double.NaN;
                }
                OnPropertyChanged("OverallComposition1");
                OnPropertyChanged("OverallComposition2");
            }
        }

        /// <summary>
        /// Also raises TemperatureResidual, so anything bound to the residual refreshes.
        /// </summary>
        public double CalculatedTemperature
        {
            get { return _calculatedTemperature; }
            set
            {
                _calculatedTemperature = value;
                OnPropertyChanged("CalculatedTemperature");
                OnPropertyChanged("TemperatureResidual");
            }
        }

        public double CalculatedSolubility
        {
            get { return _calculatedSolubility; }
            set
            {
                // Also raises SolubilityResidual for the same reason.
                _calculatedSolubility = value;
                OnPropertyChanged("CalculatedSolubility");
                OnPropertyChanged("SolubilityResidual");
            }
        }

        public string BibliographyKey { get; set; }
        public ModelSources.ModelSource SourceInfo { get; set; }

        public string SourceLabel
        {
            get
            {
                // Uses the JessId of SourceInfo when it is non-blank, and otherwise falls back to
                // DataSource, which may be null. The null-conditional covers a missing SourceInfo.
                if (string.IsNullOrWhiteSpace(this.SourceInfo?.JessId))
                {
                    return this.DataSource;
                }
                return this.SourceInfo.JessId;
            }
        }

        public string DataSource
        {
            get { return _dataSource; }
            set { _dataSource = value; OnPropertyChanged("DataSource"); }
        }

        public double TemperatureResidual
        {
            // Calculated minus measured, e.g. 251.2 against 250.0 gives about 1.2. The result is
            // NaN while either value is NaN.
            get { return this.CalculatedTemperature - this.Temperature; }
        }

        public double SolubilityResidual
        {
            // Treats LiquidComposition2, the component 2 fraction, as the measured solubility to
            // compare against.
            get { return this.CalculatedSolubility - this.LiquidComposition2; }
        }

        public bool IsEmpty
        {
            get
            {
                // True only when every measured input is NaN. Calculated values, DataSource and
                // the source fields are not checked, so a row holding only source text still
                // counts as empty.
                return double.IsNaN(this.Weight)
                    && double.IsNaN(this.Temperature)
                    && double.IsNaN(this.Pressure)
                    && double.IsNaN(this.LiquidComposition1)
                    && double.IsNaN(this.LiquidComposition2)
                    && double.IsNaN(this.VapourComposition1)
                    && double.IsNaN(this.VapourComposition2)
                    && double.IsNaN(this.OverallComposition1)
                    && double.IsNaN(this.OverallComposition2);
            }
        }

        public TuningData() { }

        /// <summary>
        /// Composition 2 is set after composition 1 and overwrites it with its complement, so the
        /// second argument wins when the two do not sum to 1. Example: (0.3, 0.6) ends as 0.4 and
        /// 0.6.
        /// </summary>
        public TuningData(double weight, double temperature, double pressure, double liquidComposition1, double liquidComposition2, string dataSource = null)
        {
            this.Weight = weight;
            this.Temperature = temperature;
            this.Pressure = pressure;
            this.LiquidComposition1 = liquidComposition1;
            this.LiquidComposition2 = liquidComposition2;
            this.DataSource = dataSource;
        }

        /// <summary>
        /// The same last-writer rule applies to each composition pair.
        /// </summary>
        public TuningData(double weight, double temperature, double pressure, double liquidComposition1, double liquidComposition2, double vapourComposition1, double vapourComposition2, string dataSource = null)
        {
            this.Weight = weight;
            this.Temperature = temperature;
            this.Pressure = pressure;
            this.LiquidComposition1 = liquidComposition1;
            this.LiquidComposition2 = liquidComposition2;
            this.VapourComposition1 = vapourComposition1;
            this.VapourComposition2 = vapourComposition2;
            this.DataSource = dataSource;
        }

        public TuningData(double weight, double temperature, double pressure, double liquidComposition1, double liquidComposition2, double vapourComposition1, double vapourComposition2, double overallComposition1, double overallComposition2, string dataSource = null)
        {
            this.Weight = weight;
            this.Temperature = temperature;
            this.Pressure = pressure;
            this.LiquidComposition1 = liquidComposition1;
            this.LiquidComposition2 = liquidComposition2;
            this.VapourComposition1 = vapourComposition1;
            this.VapourComposition2 = vapourComposition2;
            this.OverallComposition1 = overallComposition1;
            this.OverallComposition2 = overallComposition2;
            this.DataSource = dataSource;
        }

        public TuningData Swap()
        {
            // Builds a new point with components 1 and 2 exchanged in every pair. Weight,
            // temperature, pressure and the source fields are carried over. The calculated values
            // are not passed, so they start as NaN.
            return new TuningData(this.Weight, this.Temperature, this.Pressure, this.LiquidComposition2, this.LiquidComposition1, this.VapourComposition2, this.VapourComposition1, this.OverallComposition2, this.OverallComposition1, this.DataSource)
            {
                BibliographyKey = this.BibliographyKey,
                SourceInfo = this.SourceInfo
            };
        }

        internal TuningData Copy()
        {
            // Copies every value, including the calculated ones. The calculated values are
            // assigned in the initializer, which runs after the constructor's composition setters
            // have cleared them, so they survive the copy.
            return new TuningData(this.Weight, this.Temperature, this.Pressure, this.LiquidComposition1, this.LiquidComposition2, this.VapourComposition1, this.VapourComposition2, this.OverallComposition1, this.OverallComposition2, this.DataSource)
            {
                BibliographyKey = this.BibliographyKey,
                SourceInfo = this.SourceInfo,
                CalculatedTemperature = this.CalculatedTemperature,
                CalculatedSolubility = this.CalculatedSolubility
            };
        }

        protected void OnPropertyChanged(string name)
        {
            // Hands the event raise to DllOperation.Notify. The null-conditional skips the raise
            // when nothing is subscribed.
            DllOperation.Notify(delegate { this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)); });
        }
    }
}
