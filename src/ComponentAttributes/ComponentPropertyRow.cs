/*
 * Builds one editable grid row for a single numeric component property, with one double for each
 * component in the user mixture. Each component's current value comes from its GetProperty. The
 * default comes from its baseline snapshot, or from the fluid definition when there is no
 * baseline. OriginalValues and Values start equal. The Unit setter raises change notifications for
 * the unit, the short unit name and the combined label, through DllOperation.Notify.
 */
using ThermoFAST.Dll;
using ThermoFAST.Physical;
using System.ComponentModel;
using Enums = ThermoFAST.Enum;
using Mixture = ThermoFAST.Mixture;
using PureFluid = ThermoFAST.PureFluid;
using Serialization = ThermoFAST.Serialization;
using Unit = ThermoFAST.Physical.Unit;

namespace ThermoFAST.ComponentAttributes
{
    public class ComponentPropertyRow : INotifyPropertyChanged
    {
        private Unit _unit;

        public string PropertyName { get; }
        public string SymbolText { get; }
        public int PropertyIndex { get; }
        public double[] OriginalValues { get; }
        public double[] DefaultValues { get; }
        public double[] Values { get; }
        /// <summary>
        /// UnitShortName and NameWithUnit are computed from Unit, so all three notifications are
        /// needed for bound views to refresh together.
        /// </summary>
        public Unit Unit { get => _unit; set { _unit = value; OnPropertyChanged(nameof(Unit)); OnPropertyChanged(nameof(UnitShortName)); OnPropertyChanged(nameof(NameWithUnit)); } }
        /// <summary>
        /// A null unit, or one whose text is blank, gives an empty string, never null.
        /// </summary>
        public string UnitShortName { get { string s = Unit?.ToString(); return string.IsNullOrWhiteSpace(s) ? string.Empty : s; } }
        /// <summary>
        /// With unit text "K", a property named T shows as "T / K"; with no unit text it shows as
        /// just "T".
        /// </summary>
        public string NameWithUnit { get { string u = Unit?.ToString() ?? string.Empty; return u.Length > 0 ? $"{PropertyName} / {u}" : PropertyName; } }

        public event PropertyChangedEventHandler PropertyChanged;

        public ComponentPropertyRow(TFCalculator calculator, int propertyIndex, Unit unit)
        {
            PropertyName = Wrapper.GetComponentAttributeName((int)Enum.AttributeType.Property, propertyIndex);
            SymbolText = PropertyName;
            PropertyIndex = propertyIndex;
            // This goes through the setter, so notifications are raised during construction, while
            // no handlers can be attached yet.
            Unit = unit;

            int nComps = calculator.UserMixture.Count;
            OriginalValues = new double[nComps];
            DefaultValues = new double[nComps];
            Values = new double[nComps];
            for (int i = 0; i < nComps; i++)
            {
                Mixture.MixtureComponent component = calculator.UserMixture.Items[i];
                double original = component.GetProperty(propertyIndex);
                // The fallback is used only when BaselineAttributes is null, not when the baseline
                // holds a NaN or some other value.
                DefaultValues[i] = component.BaselineAttributes?.GetProperty(propertyIndex) ?? component.FluidComponent.GetDefinitionProperty(propertyIndex);
                OriginalValues[i] = original;
                Values[i] = original;
            }
        }

        protected void OnPropertyChanged(string name)
        {
            DllOperation.Notify(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
        }
    }
}
