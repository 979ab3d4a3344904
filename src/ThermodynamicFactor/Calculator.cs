/*
 * Runs a thermodynamic factor calculation at one pressure and temperature for the calculator's
 * user mixture. Inputs and their units are bindable properties that raise PropertyChanged, and
 * UpdateUnits converts the stored values when the user unit set changes. Run clears old results,
 * pushes the feed to the native library, converts the inputs to megapascals and kelvin, runs a PT
 * flash and, on success, fills ThermodynamicFactorTable from the number of phases found. The
 * constructor calls Initialise so the unit properties are set before UpdateUnits compares against
 * them.
 */
using System.ComponentModel;
using ThermoFAST.Dll;
using ThermoFAST.Flash;
using ThermoFAST.Physical;

namespace ThermoFAST.ThermodynamicFactor
{
    /// <summary>
    /// Class containing the properties and methods to use for the thermodynamic factor calculator.
    /// </summary>
    public class Calculator : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Shared calculator that supplies the mixture, the user units and the message queue.
        /// </summary>
        private readonly TFCalculator calculator;

        /// <summary>
        /// Stays false until a Run completes its flash; ClearOutputs resets it.
        /// </summary>
        private bool _outputValid = false;
        public bool OutputValid
        {
            get { return _outputValid; }
            set { _outputValid = value; OnPropertyChanged("OutputValid"); }
        }

        /// <summary>
        /// Checks run in order mixture, pressure, temperature, and the first failure returns false.
        /// </summary>
        public bool IsValid
        {
            get
            {
                // validate mixture
                if (!calculator.UserMixture.IsValid) 
                    return false;

                // validate pressure
                if (!calculator.ValidatePhysicalQuantity(Pressure, calculator.UserUnits.PressureUnit))
                    return false;

                // validate temperature
                if (!calculator.ValidatePhysicalQuantity(Temperature, calculator.UserUnits.TemperatureUnit))
                    return false;

                return true;
            }
        }

        /// <summary>
        /// NaN marks a value not yet entered; ClearInputs restores it.
        /// </summary>
        private double _pressure = double.NaN;
        public double Pressure 
        {
            get { return _pressure; }
            set { _pressure = value; OnPropertyChanged("Pressure"); }
        }

        private double _temperature = double.NaN;
        public double Temperature
        {
            get { return _temperature; }
            set { _temperature = value; OnPropertyChanged("Temperature"); }
        }

        private Unit _pressureUnit;
        public Unit PressureUnit
        {
            get { return _pressureUnit; }
            set { _pressureUnit = value; OnPropertyChanged("PressureUnit"); }
        }

        private Unit _temperatureUnit;
        public Unit TemperatureUnit
        {
            get { return _temperatureUnit; }
            set { _temperatureUnit = value; OnPropertyChanged("TemperatureUnit"); }
        }

        public ThermodynamicFactorTable ThermodynamicFactorTable { get; }

        public Calculator(TFCalculator calculator)
        {
            this.calculator = calculator;

            // The table is given the same shared calculator it reads results through.
            ThermodynamicFactorTable = new ThermodynamicFactorTable(calculator);

            Initialise();
        }

        /// <summary>
        /// Each value is converted while the old unit is still stored, then the unit is replaced;
        /// swapping the two steps would convert from the new unit to itself and leave the number
        /// unchanged, so a pressure of 0.1 in megapascals would not become 100 in kilopascals.
        /// </summary>
        public void UpdateUnits(UnitSet unitSet)
        {
            if(PressureUnit != unitSet.PressureUnit) 
            {
                Pressure = Unit.Convert(Pressure, PressureUnit, unitSet.PressureUnit);
                PressureUnit = unitSet.PressureUnit;
            }

            if(TemperatureUnit != unitSet.TemperatureUnit)
            {
                Temperature = Unit.Convert(Temperature, TemperatureUnit, unitSet.TemperatureUnit);
                TemperatureUnit = unitSet.TemperatureUnit;
            }
        }

        /// <summary>
        /// Clear the inputs and outputs.
        /// </summary>
        public void Clear()
        {
            ClearInputs();
            ClearOutputs();
        }

        /// <summary>
        /// Clear the inputs.
        /// </summary>
        public void ClearInputs()
        {
            Pressure = double.NaN;
            Temperature = double.NaN;
        }

        /// <summary>
        /// Clear the outputs.
        /// </summary>
        public void ClearOutputs()
        {
            OutputValid = false;
            ThermodynamicFactorTable.Clear();
        }

        /// <summary>
        /// Initialise the user units from what is currently specified in the calculator.
        /// </summary>
        public void Initialise()
        {
            PressureUnit = calculator.UserUnits.PressureUnit;
            TemperatureUnit = calculator.UserUnits.TemperatureUnit;
        }

        /// <summary>
        /// Run the calculator.
        /// </summary>
        public void Run()
        {
            ClearOutputs();

            // set mole numbers
            calculator.TrySetDllUserFeed();

            // convert inputs to standard units
            double p = Unit.Convert(Pressure, calculator.UserUnits.PressureUnit, Unit.Megapascals);
            // Inputs are read as being in the calculator's current user units, which UpdateUnits
            // keeps them in, and converted to the megapascals and kelvin the flash expects.
            double t = Unit.Convert(Temperature, calculator.UserUnits.TemperatureUnit, Unit.Kelvin);

            // run the PT flash
            if (!Wrapper.Flash((int)FlashType.PT, p, t, out int nPhases, calculator.Messages)) { OutputValid = false; return; }

            // populate results
            ThermodynamicFactorTable.Populate(nPhases);
            // Reached only when the flash succeeds, and set after Populate so listeners on
            // OutputValid see a filled table.
            OutputValid = true;
        }

        /// <summary>
        /// With no subscribers the null-conditional call does nothing.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
