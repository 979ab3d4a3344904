using System;
using System.ComponentModel;

using ThermoFAST.Dll;
using ThermoFAST.Physical;

namespace ThermoFAST.Mixture
{
    /// <summary>
    /// Represents a mixture component property value.
    /// </summary>
    public class ComponentPropertyRow : INotifyPropertyChanged
    {
        private Unit _unit;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The component property name.
        /// </summary>
        public string PropertyName { get; }

        /// <summary>
        /// The component property index.
        /// </summary>
        public int PropertyIndex { get; }

        /// <summary>
        /// Array of unchanged, original values for each of the components.
        /// </summary>
        public double[] OriginalValues { get; }

        /// <summary>
        /// Array of property values for each of the components.
        /// </summary>
        public double[] Values { get; }

        /// <summary>
        /// The unit with which to display the component property.
        /// </summary>
        public Unit Unit
        {
            get => _unit;
            set
            {
                // NameWithUnit and UnitShortName are both derived from Unit, so all three
                // notifications are raised for a single change.
                _unit = value;
                OnPropertyChanged(nameof(Unit));
                OnPropertyChanged(nameof(UnitShortName));
                OnPropertyChanged(nameof(NameWithUnit));
            }
        }

        /// <summary>
        /// The short name for the unit, without the parentheses.
        /// </summary>
        public string UnitShortName
        {
            get
            {
                var unitText = Unit?.ToString();
                // A null Unit, or a unit whose text is blank, gives an empty string here. This
                // keeps the export's Unit column defined even for dimensionless rows.
                if (string.IsNullOrWhiteSpace(unitText)) return string.Empty;
                return unitText;
            }
        }

        /// <summary>
        /// Concatenates the property name with the unit.
        /// </summary>
        public string NameWithUnit
        {
            get
            {
                // Unlike UnitShortName, this needs a non-null Unit. When the unit text is empty,
                // only the property name is returned, without " / ".
                var unit = Unit.ToString();
                if (unit.Length > 0)
                    return PropertyName + " / " + unit;

                return PropertyName;
            }
        }

        /// <summary>
        /// Constructor for <see cref="ComponentPropertyRow"/>.
        /// </summary>
        /// <param name="calculator"></param>
        /// <param name="propertyIndex"></param>
        /// <param name="unit"></param>
        public ComponentPropertyRow(TFCalculator calculator, int propertyIndex, Unit unit)
        {
            PropertyName    = Wrapper.GetComponentAttributeName(1, propertyIndex);
            PropertyIndex   = propertyIndex;
            Unit            = unit;

            // Both arrays hold one slot per component, in the mixture's item order. Index i here
            // is always component i of UserMixture.
            int N = calculator.UserMixture.Count;

            OriginalValues    = new double[N];
            Values            = new double[N];

            for (int i = 0; i < N; i++)
            {
                double propValue;
                var component = calculator.UserMixture.Items[i].Name;

                // A stored override for this component and property takes precedence over the
                // library value. In that case OriginalValues starts from the override, not from
                // the library default.
                if (calculator.UserMixture.ComponentPropertyOverrides.ContainsKey(component) &&
                    calculator.UserMixture.ComponentPropertyOverrides[component].ContainsKey(propertyIndex))
                {
                    propValue = calculator.UserMixture.ComponentPropertyOverrides[component][propertyIndex].OverrideValue;
                }
                else
                {
                    propValue = Wrapper.GetComponentProperty(propertyIndex, calculator.UserMixture.Items[i].DllIndex);
                }

                // Both arrays start out equal. Values is changed in place later, for example by a
                // paste, while OriginalValues keeps the loaded value.
                OriginalValues[i] = propValue;
                Values[i] = propValue;
            }
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
