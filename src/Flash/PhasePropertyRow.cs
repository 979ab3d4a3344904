using System;
using System.ComponentModel;
using System.Linq;
using ThermoFAST.Dll;
using ThermoFAST.Physical;

namespace ThermoFAST.Flash
{
    /// <summary>
    /// Represents a single row in the phase properties table <see cref="PhasePropertiesTable"/>
    /// </summary>
    public class PhasePropertyRow : INotifyPropertyChanged
    {
        private readonly TFCalculator calculator;
        public string PropertyName { get; }

        /// <summary>
        /// This index identifies the property on the DLL side; the constructors read the name from
        /// it.
        /// </summary>
        public int PropertyIndex { get; }

        private Unit _unit;
        public double[] Values
        {
            get { return _values; }
            set
            {
                _values = value;
                OnPropertyChanged(nameof(Values));
            }
        }

        /// <summary>
        /// Gets or sets the quantity unit of the row
        /// </summary>
        public Unit Unit
        {
            get { return _unit; }
            set
            {
                _unit = value;
                OnPropertyChanged(nameof(Unit));
                OnPropertyChanged(nameof(NameWithUnit));
            }
        }

        /// <summary>
        /// Returns the name followed by the unit symbol.
        /// </summary>
        /// <remarks>
        /// Returns the property name only if the unit symbol is empty.
        /// </remarks>
        public string NameWithUnit
        {
            get
            {
                var s = Unit.ToString();
                // An empty unit symbol, such as for a dimensionless property, shows the bare name.
                return s.Length > 0 ? PropertyName + " / " + s : PropertyName;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PhasePropertyRow"/> class.
        /// </summary>
        /// <param name="propertyIndex">The index of the property befined by the Plugin C library. The property name is read from it.</param>
        /// <param name="unit">The unit that defines this property.</param>
        /// <param name="nPhases">The total number of phases in the thermodynamic state.</param>
        public PhasePropertyRow(TFCalculator calculator, int propertyIndex, Unit unit, int nPhases)
            : this(calculator, propertyIndex, unit, nPhases, calculator.UserUnits.Basis) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="PhasePropertyRow"/> class.
        /// </summary>
        /// <param name="propertyIndex">The index of the property befined by the Plugin C library. The property name is read from it.</param>
        /// <param name="unit">The unit that defines this property.</param>
        /// <param name="nPhases">The total number of phases in the thermodynamic state.</param>
        /// <param name="basis">The basis for extensive quantity units.</param>
        public PhasePropertyRow(TFCalculator calculator, int propertyIndex, Unit unit, int nPhases, UnitBasis basis)
            : this(calculator, propertyIndex, Wrapper.GetPhaseAttributeName(1, propertyIndex), Unit.ToIntensive(unit, basis ?? calculator.UserUnits.Basis), nPhases) { }

        /// <summary>
        /// Both public constructors end here. They read the name from the DLL and make the unit
        /// intensive using the given basis, or the user basis when it is null.
        /// </summary>
        internal PhasePropertyRow(TFCalculator calculator, int propertyIndex, string propertyName, Unit unit, int nPhases)
        {
            this.calculator = calculator;
            PropertyName = propertyName;
            PropertyIndex = propertyIndex;
            Unit = unit;
            // There is one slot more than the phase count.
            Values = new double[nPhases + 1];
        }

        /// <summary>
        /// Updates the displayed units of all table cells and column headers
        /// </summary>
        public void UpdateUnits()
        {
            // A null result means the user units have no unit for this type; the row is then left
            // unchanged.
            var unit = calculator.UserUnits.UnitForType(Unit.Type);
            if (unit != null)
            {
                // Values are converted in place before Unit is replaced, so each one goes from the
                // old unit to the new one. Writing elements does not pass through the Values
                // setter; only the Unit assignment raises notifications.
                for (var i = 0; i < Values.Count(); i++)
                {
                    Values[i] = Unit.Convert(Values[i], Unit, unit);
                }
                Unit = unit;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private double[] _values;

        /// <summary>
        /// Raises a PropertyChanged event.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            DllOperation.Notify(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
        }
    }
}
