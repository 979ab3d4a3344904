using System.ComponentModel;
using ThermoFAST.Dll;
using ThermoFAST.Message;
using ThermoFAST.Physical;

namespace ThermoFAST.Solid{
    /// <summary>
    /// Class that exposes a solid phase transition that can be shown in the user interface. 
    /// </summary>
    public class Transition: INotifyPropertyChanged
    {
        private readonly double[] molarFractions;
        private readonly double[] massFractions;
        private BakerMayPathway _transitionType;
        private string _solidComponent;
        private double _temperature;
        private Unit _temperatureUnit;
        private double _vapourFraction;
        private double _liquidFraction;
        private double _solidFraction;
        private Unit _compositionUnit;

        public event PropertyChangedEventHandler PropertyChanged;

        public BakerMayPathway Type
        {
            get { return _transitionType;}
            set { _transitionType = value; OnPropertyChanged(nameof(Type)); }
        }
        public string SolidComponent
        {
            get { return _solidComponent; }
            set { _solidComponent = value; OnPropertyChanged(nameof(SolidComponent)); }
        }
        public double Temperature
        {
            get { return _temperature; }
            // The string properties have no setter of their own. Each setter therefore also raises
            // the change for its matching string property, so bindings to that string refresh.
            set { _temperature = value; OnPropertyChanged(nameof(Temperature)); OnPropertyChanged(nameof(TemperatureString)); }
        }
        public string TemperatureString
        {
            get { return Validation.FormatDouble(Temperature, "-"); }
        }
        public Unit TemperatureUnit
        {
            get { return _temperatureUnit; }
            set { _temperatureUnit = value; OnPropertyChanged(nameof(TemperatureUnit)); OnPropertyChanged(nameof(TemperatureString)); }
        }
        public Unit CompositionUnit
        {
            get { return _compositionUnit; }
            set { _compositionUnit = value; 
                OnPropertyChanged(nameof(CompositionUnit)); 
                OnPropertyChanged(nameof(VapourFractionString));
                OnPropertyChanged(nameof(LiquidFractionString));
                OnPropertyChanged(nameof(SolidFractionString));
            }
        }
        public double VapourFraction
        {
            get { return _vapourFraction; }
            set { _vapourFraction = value; OnPropertyChanged(nameof(VapourFraction)); OnPropertyChanged(nameof(VapourFractionString)); }
        }
        public string VapourFractionString
        {
            get { return Validation.FormatDouble(VapourFraction, "-"); }
        }
        public double LiquidFraction
        {
            get { return _liquidFraction; }
            set { _liquidFraction = value; OnPropertyChanged(nameof(LiquidFraction)); OnPropertyChanged(nameof(LiquidFractionString)); }
        }
        public string LiquidFractionString
        {
            get { return Validation.FormatDouble(LiquidFraction, "-"); }
        }
        public double SolidFraction
        {
            get { return _solidFraction; }
            set { _solidFraction = value; OnPropertyChanged(nameof(SolidFraction)); OnPropertyChanged(nameof(SolidFractionString)); }
        }
        public string SolidFractionString
        {
            get { return Validation.FormatDouble(SolidFraction, "-"); }
        }

        /// <Summary>
        /// Creates a new transition instance.
        /// </Summary>
        /// <param name="calculator"> The calculator that produced this transition. Used to read the current user units </param>
        /// <param name="type"> The transition type string </param>
        /// <param name="solidComponent"> the component that precipitates at this transition temperature </param>
        /// <param name="temperature"> The transition temperature, in the specified unit </param>
        /// <param name="molarFractions"> An array containing the molar fractions of the vapour, liquid and solid phases </param>
        /// <param name="massFractions"> An array containing the mass fractions of the vapour, liquid and solid phases </param>
        public Transition(TFCalculator calculator, string type, string solidComponent,  double temperature, double[] molarFractions, double[] massFractions)
        {
            // Both units are set before SetFractions runs, because SetFractions reads
            // CompositionUnit. A null CompositionUnit would throw there.
            TemperatureUnit =  calculator.UserUnits.TemperatureUnit;
            CompositionUnit = calculator.UserUnits.CompositionUnit;
            // Type is null when the name matches no pathway. TransitionTable discards such
            // transitions.
            Type = BakerMayPathway.FromName(type);
            SolidComponent = solidComponent;
            Temperature = temperature;
            // Both arrays are kept by reference, so a change of composition unit can switch
            // between them without converting. Each array needs at least three entries, in vapour,
            // liquid, solid order.
            this.molarFractions = molarFractions;
            this.massFractions = massFractions;
            SetFractions();
        }
 

        private void SetFractions()
        {
            // Any composition unit whose Type is not MolarComposition selects the mass fractions.
            var fractions = CompositionUnit.Type == UnitType.MolarComposition ? molarFractions : massFractions;
            VapourFraction = fractions[0];
            LiquidFraction = fractions[1];
            SolidFraction  = fractions[2];
        }

        /// <summary>
        /// Converts this transition's properties to those of the specified units
        /// </summary>
        /// <param name="newUnits"> The units to be converted to </param>
        public void UpdateUnits(UnitSet newUnits)
        {
            if (TemperatureUnit != newUnits.TemperatureUnit)
            {
                // The temperature is converted before TemperatureUnit is replaced, because the
                // conversion reads the current unit as its source.
                Temperature     = Unit.Convert(Temperature, TemperatureUnit, newUnits.TemperatureUnit);
                TemperatureUnit = newUnits.TemperatureUnit;
            }

            if (CompositionUnit != newUnits.CompositionUnit)
            {
                // Fractions are not converted here. They are re-read from the stored array that
                // matches the new unit.
                CompositionUnit = newUnits.CompositionUnit;
                SetFractions();
            }
        }

        protected void OnPropertyChanged(string name)
        {
            DllOperation.Notify(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
        }
    }
}
