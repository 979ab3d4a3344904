using System;
using System.ComponentModel;
using ThermoFAST.Dll;
using ThermoFAST.Enum;
using ThermoFAST.Physical;

namespace ThermoFAST.Diffusion
{
    /// <summary>
    /// Wraps a TFCalculator. Pressure and temperature are held in the user's current units, and Run
    /// fills the result tables from the native engine.
    /// </summary>
    public class Calculator : INotifyPropertyChanged
    {
        private readonly TFCalculator calculator;
        private bool _outputValid;
        /// <summary>
        /// These are the units the stored inputs and tables are currently in. UpdateUnits compares
        /// against them, so each one must be updated only after its values are converted.
        /// </summary>
        private Unit pressureUnit;
        private Unit temperatureUnit;
        private Unit diffusivityUnit;
        /// <summary>
        /// NaN marks an input that has not been entered; ClearInputs restores it.
        /// </summary>
        private double _pressure = double.NaN;
        private double _temperature = double.NaN;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool OutputValid
        {
            get => _outputValid;
            set
            {
                _outputValid = value;
                OnPropertyChanged(nameof(OutputValid));
            }
        }

        /// <summary>True <b>iff</b> the current set of inputs are valid.</summary>
        public bool IsValid
        {
            get
            {
                if (!calculator.UserMixture.IsValid)
                    return false;
                if (!calculator.ValidatePhysicalQuantity(Pressure, calculator.UserUnits.PressureUnit))
                    return false;
                if (!calculator.ValidatePhysicalQuantity(Temperature, calculator.UserUnits.TemperatureUnit))
                    return false;

                return true;
            }
        }

        /// <summary>The pressure of the system.</summary>
        public double Pressure
        {
            get => _pressure;
            set
            {
                _pressure = value;
                OnPropertyChanged(nameof(Pressure));
            }
        }


        /// <summary>The temperature of the system.</summary>
        public double Temperature
        {
            get => _temperature;
            set
            {
                _temperature = value;
                OnPropertyChanged(nameof(Temperature));
            }
        }

        /// <summary> True if the solution includes a liquid 3 phase.</summary>
        public bool HasUnsupportedTernaryLiquidPhase { get; set; }

        /// <summary> The maxwell-stefan diffusion coefficient of the system.</summary>
        public MSDiffusionCoefficientTable MSDiffusionCoefficientTable { get; }

        /// <summary> The Fick diffusion coefficient of the system.</summary>
        public FickDiffusionCoefficientTable FickDiffusionCoefficientTable { get; }

        /// <summary> The Thermodynamic factor of the system.</summary>
        public ThermodynamicFactorTable ThermodynamicFactorTable { get; }

        /// <summary> The self diffusion coefficient.</summary>
        public SelfDiffusionCoefficientTable SelfDiffusionCoefficientTable { get; }

        /// <summary>Construct a new calculator which uses the given mixture as its backing model.</summary>
        public Calculator(TFCalculator calculator)
        {
            this.calculator = calculator;
            pressureUnit = calculator.UserUnits.PressureUnit;
            temperatureUnit = calculator.UserUnits.TemperatureUnit;
            diffusivityUnit = calculator.UserUnits.DiffusivityUnit;

            MSDiffusionCoefficientTable = new MSDiffusionCoefficientTable(calculator);
            FickDiffusionCoefficientTable = new FickDiffusionCoefficientTable(calculator);
            ThermodynamicFactorTable = new ThermodynamicFactorTable(calculator);
            SelfDiffusionCoefficientTable = new SelfDiffusionCoefficientTable(calculator.UserUnits);
        }

        /// <summary>
        /// Stored inputs are converted rather than reinterpreted, so they keep the same physical
        /// value in the new units. Each unit field is assigned only after its Convert call, which
        /// reads the old unit.
        /// </summary>
        public void UpdateUnits(UnitSet unitSet)
        {
            if (pressureUnit != unitSet.PressureUnit)
            {
                // Need to convert the established pressure value to the new pressure unit to update the user input value.
                Pressure = Unit.Convert(Pressure, pressureUnit, unitSet.PressureUnit);
                pressureUnit = unitSet.PressureUnit;
            }

            if (temperatureUnit != unitSet.TemperatureUnit)
            {
                // Need to convert the established temperature value to the new temperature unit to update the user input value.
                Temperature = Unit.Convert(Temperature, temperatureUnit, unitSet.TemperatureUnit);
                temperatureUnit = unitSet.TemperatureUnit;
            }

            // Only the diffusivity tables take a unit set here; the thermodynamic factor table is
            // not updated.
            if (diffusivityUnit != unitSet.DiffusivityUnit)
            {
                MSDiffusionCoefficientTable.UpdateUnits(unitSet);
                FickDiffusionCoefficientTable.UpdateUnits(unitSet);
                SelfDiffusionCoefficientTable.UpdateUnits(unitSet);
                diffusivityUnit = unitSet.DiffusivityUnit;
            }
        }

        public void Clear()
        {
            ClearInputs();
            ClearOutputs();
        }

        public void ClearInputs()
        {
            Pressure = double.NaN;
            Temperature = double.NaN;
        }

        public void ClearOutputs()
        {
            OutputValid = false;
            HasUnsupportedTernaryLiquidPhase = false;
            ThermodynamicFactorTable.Clear();
            FickDiffusionCoefficientTable.Clear();
            MSDiffusionCoefficientTable.Clear();
        }

        /// <summary>
        /// One DllOperation entry covers setting the feed, the flash and filling the tables.
        /// RunCore does not enter on its own, so call it only through Run.
        /// </summary>
        public void Run()
        {
            using var enter = DllOperation.Enter();
            RunCore();
        }

        private void RunCore()
        {
            // Outputs are cleared first, so a failed feed or flash leaves no tables from an
            // earlier run.
            ClearOutputs();

            if (!calculator.TrySetDllUserFeed())
                return;

            OutputValid = false;

            // The native flash always takes MPa and kelvin, whatever units the user has chosen.
            double pressureMpa = Unit.Convert(Pressure, calculator.UserUnits.PressureUnit, Unit.Megapascals);
            double temperatureKelvin = Unit.Convert(Temperature, calculator.UserUnits.TemperatureUnit, Unit.Kelvin);
            if (!ThermoFAST.Dll.Wrapper.Flash((int)Enum.FlashType.Pt,
                                               pressureMpa, temperatureKelvin, out int numOfPhases, calculator.Messages))
            {
                OutputValid = false;
                return;
            }

            // Determine whether a liquid-liquid-liquid (ternary) phase is present.
            bool hasTernaryLiquid = false;
            // The flag is read for every phase; a single flagged phase is enough.
            for (int phaseId = 0; phaseId < numOfPhases; ++phaseId)
            {
                // phaseId + 1 because the dll is unity indexed when its calling this function.
                if (ThermoFAST.Dll.Wrapper.GetPhaseFlag((int)PhaseFlagType.Ternary, phaseId + 1))
                {
                    hasTernaryLiquid = true;
                }
            }
            // Tables are filled and OutputValid is set only when at least one phase exists and none
            // is flagged ternary. In every other case OutputValid stays false.
            HasUnsupportedTernaryLiquidPhase = hasTernaryLiquid;
            if (numOfPhases > 0 && !hasTernaryLiquid)
            {
                MSDiffusionCoefficientTable.Populate(numOfPhases);
                FickDiffusionCoefficientTable.Populate(numOfPhases);
                ThermodynamicFactorTable.Populate(numOfPhases);
                OutputValid = true;
            }
        }

        /// <summary>
        /// Change notifications are raised through DllOperation.Notify, not invoked directly.
        /// </summary>
        protected void OnPropertyChanged(string name) => DllOperation.Notify(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
    }
}
