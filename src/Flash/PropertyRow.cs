using System.ComponentModel;
using System.Linq;

using ThermoFAST.Dll;
using ThermoFAST.Physical;

namespace ThermoFAST.Flash
{
    /// <summary>
    /// Represents a row of property values for each phase and overall mixture.
    /// </summary>
    public class PropertyRow : INotifyPropertyChanged
    {
        private readonly TFCalculator calculator;

        private Unit _unit;
        private double[] _values;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The property name.
        /// </summary>
        public string PropertyName { get; }

        /// <summary>
        /// The property index.
        /// </summary>
        public int PropertyIndex { get; }

        /// <summary>
        /// The property values with the first index representing the bulk and the following indices for each phase.
        /// </summary>
        public double[] Values
        {
            get => _values;
            set
            {
                _values = value;
                OnPropertyChanged(nameof(Values));
            }
        }

        /// <summary>
        /// The chosen units for display.
        /// </summary>
        public Unit Unit
        {
            get => _unit;
            set
            {
                _unit = value;
                OnPropertyChanged(nameof(Unit));
                OnPropertyChanged(nameof(NameWithUnit));
            }
        }

        /// <summary>
        /// Concatenates the property name with the unit.
        /// </summary>
        public string NameWithUnit
        {
            get
            {
                var unit = Unit.ToString();
                if (unit.Length > 0)
                    return PropertyName + " / " + unit;

                return PropertyName;
            }
        }

        /// <summary>
        /// Constructor for <see cref="PropertyRow"/>.
        /// </summary>
        /// <param name="calculator"></param>
        /// <param name="propertyIndex"></param>
        /// <param name="unit"></param>
        /// <param name="nPhases"></param>
        public PropertyRow(TFCalculator calculator, int propertyIndex, Unit unit, int nPhases)
        {
            this.calculator = calculator;

            PropertyName = Wrapper.GetPhaseAttributeName(1, propertyIndex);
            PropertyIndex = propertyIndex;
            // The stored unit is the intensive form of the given unit for the user's basis, not
            // the argument as passed.
            Unit = Unit.ToIntensive(unit, calculator.UserUnits.Basis);

            // Slot 0 is the overall mixture and slots 1 to nPhases are the phases, in wrapper
            // order.
            Values = new double[nPhases + 1];
        }

        /// <summary>
        /// Changes the units this property is displayed in.
        /// </summary>
        public void UpdateUnits()
        {
            // If no user unit exists for this unit type, values and unit are left untouched.
            var newUnit = calculator.UserUnits.UnitForType(Unit.Type);

            if (newUnit != null)
            {
                // Conversion must run before Unit is reassigned, because the current Unit is the
                // source unit. The array changes in place, so only the Unit notifications fire.
                for (int i = 0; i < Values.Count(); i++)
                    Values[i] = Unit.Convert(Values[i], Unit, newUnit);

                Unit = newUnit;
            }
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
