using System.ComponentModel;
using ThermoFAST.Dll;
using ThermoFAST.Message;
using ThermoFAST.Mixture;
using ThermoFAST.Physical;

namespace ThermoFAST.Solid
{
    /// <summary>
    /// Finds the solid transitions of the user mixture at a pressure, or the solubility of one
    /// mixture component at a pressure and temperature. It also holds the solid-formation pressure
    /// and temperature limits that the freezing-propensity, precipitation-curve, solubility-curve
    /// and phase-properties calculators sweep. Inputs and limits are held in the user units.
    /// </summary>
    public class Calculator : INotifyPropertyChanged
    {
        private readonly TFCalculator calculator;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>The transitions found by the last TGivenP run.</summary>
        public TransitionTable TransitionOutput { get; }

        private CalculationType _calculationType = CalculationType.TGivenP;
        /// <summary>
        /// Changing the type invalidates the current output, which belongs to the other one.
        /// </summary>
        public CalculationType CalculationType
        {
            get => _calculationType;
            set
            {
                if (value != _calculationType)
                {
                    OutputValid = false;
                    _calculationType = value;
                    OnPropertyChanged(nameof(CalculationType));
                }
            }
        }

        private double _pressure = double.NaN;
        /// <summary>Input pressure, in PressureUnit.</summary>
        public double Pressure
        {
            get => _pressure;
            set { _pressure = value; OnPropertyChanged(nameof(Pressure)); }
        }

        private double _temperature = double.NaN;
        /// <summary>Input temperature of the solubility calculation, in TemperatureUnit.</summary>
        public double Temperature
        {
            get => _temperature;
            set { _temperature = value; OnPropertyChanged(nameof(Temperature)); }
        }

        private Unit _pressureUnit;
        /// <summary>The unit Pressure and the pressure limits are held in.</summary>
        public Unit PressureUnit
        {
            get => _pressureUnit;
            set { _pressureUnit = value; OnPropertyChanged(nameof(PressureUnit)); }
        }

        private Unit _temperatureUnit;
        /// <summary>The unit Temperature and the temperature limits are held in.</summary>
        public Unit TemperatureUnit
        {
            get => _temperatureUnit;
            set { _temperatureUnit = value; OnPropertyChanged(nameof(TemperatureUnit)); }
        }

        private MixtureComponent _solute;
        /// <summary>The mixture row whose solubility is calculated.</summary>
        public MixtureComponent Solute
        {
            get => _solute;
            set { _solute = value; OnPropertyChanged(nameof(Solute)); }
        }

        private double molarSolubility = double.NaN;
        private double massSolubility = double.NaN;
        /// <summary>
        /// The solubility found by the last SolubilityGivenPT run as a fraction: the mass fraction
        /// when the user composition unit is mass-based, otherwise the mole fraction.
        /// </summary>
        public double Solubility => calculator.UserUnits.CompositionUnit.Type == UnitType.MassComposition
            ? massSolubility
            : molarSolubility;

        private bool _outputValid;
        /// <summary>Whether the output belongs to the current inputs.</summary>
        public bool OutputValid
        {
            get => _outputValid;
            set { _outputValid = value; OnPropertyChanged(nameof(OutputValid)); }
        }

        private double _solidFormationMinPressure;
        /// <summary>Lower pressure of the solid-formation path, in PressureUnit.</summary>
        public double SolidFormationMinPressure
        {
            get => _solidFormationMinPressure;
            set { _solidFormationMinPressure = value; OnPropertyChanged(nameof(SolidFormationMinPressure)); }
        }

        private double _solidFormationMaxPressure;
        /// <summary>Upper pressure of the solid-formation path, in PressureUnit.</summary>
        public double SolidFormationMaxPressure
        {
            get => _solidFormationMaxPressure;
            set { _solidFormationMaxPressure = value; OnPropertyChanged(nameof(SolidFormationMaxPressure)); }
        }

        private double _solidFormationMinTemperature;
        /// <summary>Lower temperature of the solid-formation path, in TemperatureUnit.</summary>
        public double SolidFormationMinTemperature
        {
            get => _solidFormationMinTemperature;
            set { _solidFormationMinTemperature = value; OnPropertyChanged(nameof(SolidFormationMinTemperature)); }
        }

        private double _solidFormationMaxTemperature;
        /// <summary>Upper temperature of the solid-formation path, in TemperatureUnit.</summary>
        public double SolidFormationMaxTemperature
        {
            get => _solidFormationMaxTemperature;
            set { _solidFormationMaxTemperature = value; OnPropertyChanged(nameof(SolidFormationMaxTemperature)); }
        }

        private SolidFormationPlotVariableType _solidFormationPlotVariable;
        /// <summary>The variable plotted along the solid-formation path.</summary>
        public SolidFormationPlotVariableType SolidFormationPlotVariable
        {
            get => _solidFormationPlotVariable;
            set { _solidFormationPlotVariable = value; OnPropertyChanged(nameof(SolidFormationPlotVariable)); }
        }

        /// <summary>
        /// The solid-formation path defaults to 0.1 MPa to 10 MPa and 100 K to 300 K, shown in the
        /// user units.
        /// </summary>
        public Calculator(TFCalculator calculator)
        {
            this.calculator = calculator;
            PressureUnit = calculator.UserUnits.PressureUnit;
            TemperatureUnit = calculator.UserUnits.TemperatureUnit;
            SolidFormationMinPressure = Unit.Convert(0.1, Unit.Megapascals, PressureUnit);
            SolidFormationMaxPressure = Unit.Convert(10, Unit.Megapascals, PressureUnit);
            SolidFormationMinTemperature = Unit.Convert(100, Unit.Kelvin, TemperatureUnit);
            SolidFormationMaxTemperature = Unit.Convert(300, Unit.Kelvin, TemperatureUnit);
            TransitionOutput = new TransitionTable(calculator);
        }

        /// <summary>Runs the selected calculation; problems are queued on the calculator messages.</summary>
        public void Run() { using (DllOperation.Enter()) RunCore(); }
        private void RunCore()
        {
            // Cleared first, so a failed run never shows results of an earlier one.
            ClearOutputs();

            if (!calculator.ValidatePhysicalQuantity(Pressure, PressureUnit)) return;
            if (CalculationType == CalculationType.SolubilityGivenPT)
            {
                if (!calculator.ValidatePhysicalQuantity(Temperature, TemperatureUnit)) return;
                if (Solute == null || !calculator.UserMixture.Items.Contains(Solute))
                {
                    calculator.Messages.Enqueue(new InvalidPhysicalQuantity("Select a solute from the mixture."));
                    return;
                }
            }

            if (!calculator.TrySetDllUserFeed()) return;

            double pressure = Unit.Convert(Pressure, PressureUnit, Unit.Megapascals);
            if (CalculationType == CalculationType.TGivenP)
            {
                if (!Wrapper.SolidTransitions(pressure, out int nTransitions, calculator.Messages)) return;
                // Set before Populate, which clears it on a native error.
                OutputValid = true;
                TransitionOutput.Populate(nTransitions);
            }
            else
            {
                double temperature = Unit.Convert(Temperature, TemperatureUnit, Unit.Kelvin);
                if (!Wrapper.Solubility(Solute.DllIndex, pressure, temperature,
                        out molarSolubility, out massSolubility, calculator.Messages))
                {
                    molarSolubility = massSolubility = double.NaN;
                    return;
                }
                OnPropertyChanged(nameof(Solubility));
                OutputValid = true;
            }
        }

        /// <summary>Clears the inputs and the outputs.</summary>
        public void Clear() { ClearInputs(); ClearOutputs(); }

        /// <summary>NaN marks an empty input. The solid-formation limits are kept.</summary>
        public void ClearInputs() { Pressure = double.NaN; Temperature = double.NaN; }

        /// <summary>Clears the transitions and the solubility.</summary>
        public void ClearOutputs()
        {
            OutputValid = false;
            molarSolubility = massSolubility = double.NaN;
            OnPropertyChanged(nameof(Solubility));
            TransitionOutput.Clear();
        }

        /// <summary>
        /// Values are converted before their unit is switched, so the physical quantities stay the
        /// same.
        /// </summary>
        public void UpdateUnits(UnitSet newUnits)
        {
            if (PressureUnit != newUnits.PressureUnit)
            {
                Pressure = Unit.Convert(Pressure, PressureUnit, newUnits.PressureUnit);
                SolidFormationMinPressure = Unit.Convert(SolidFormationMinPressure, PressureUnit, newUnits.PressureUnit);
                SolidFormationMaxPressure = Unit.Convert(SolidFormationMaxPressure, PressureUnit, newUnits.PressureUnit);
                PressureUnit = newUnits.PressureUnit;
            }

            if (TemperatureUnit != newUnits.TemperatureUnit)
            {
                Temperature = Unit.Convert(Temperature, TemperatureUnit, newUnits.TemperatureUnit);
                SolidFormationMinTemperature = Unit.Convert(SolidFormationMinTemperature, TemperatureUnit, newUnits.TemperatureUnit);
                SolidFormationMaxTemperature = Unit.Convert(SolidFormationMaxTemperature, TemperatureUnit, newUnits.TemperatureUnit);
                TemperatureUnit = newUnits.TemperatureUnit;
            }

            TransitionOutput.UpdateUnits(newUnits);
            OnPropertyChanged(nameof(Solubility));
        }

        protected void OnPropertyChanged(string name)
            => DllOperation.Notify(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
    }
}
