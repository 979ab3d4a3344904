/*
 * Holds the observable result data of ion-trio electrolyte calculations and turns it into
 * tab-separated text. IonTrioPropertyRow is one named scalar result whose value is converted when
 * its unit changes, and IonTrioPropertyTable collects such rows. IonTrioCurveData is one curve
 * point with ionic strength, three molalities and the derived activity quantities, and
 * IonTrioCurveDataTable collects those points. Every change notification on rows and points is
 * raised through DllOperation.Notify. Both tables expose ObservableCollection items, so bound
 * views follow additions and clears.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using ThermoFAST.Physical;
using ComponentModel = System.ComponentModel;
using Microsoft.Win32;
using Controls = System.Windows.Controls;
using ThermoFAST;
using System.Text;

namespace ThermoFAST.IonTrio
{
    /// <summary>
    /// One name, value and unit result row. The value is held in the unit currently stored in
    /// PropertyUnit, so the two must be read together.
    /// </summary>
    public class IonTrioPropertyRow : INotifyPropertyChanged
    {
        /// <summary>
        /// Identifies the property
        /// </summary>
        public PropertyId PropertyId { get; }

        private string _propertyName;
        private double _propertyValue;
        private Unit _propertyUnit;

        /// <summary>
        /// Property Name (observable)
        /// </summary>
        public string PropertyName
        {
            get => _propertyName;
            set
            {
                _propertyName = value;
                OnPropertyChanged("PropertyName");
            }
        }

        /// <summary>
        /// Property Value (observable)
        /// </summary>
        public double PropertyValue
        {
            get => _propertyValue;
            // Also announces PropertyValueString, because that text is derived from the value and
            // would otherwise stay stale in bound views.
            set
            {
                _propertyValue = value;
                OnPropertyChanged("PropertyValue");
                OnPropertyChanged("PropertyValueString");
            }
        }

        /// <summary>
        /// Property Value as String (read only, observable, based on properties unit)
        /// </summary>
        public string PropertyValueString => Validation.FormatDoubleQuantity(PropertyValue, PropertyUnit, "-");

        /// <summary>
        /// Property Unit (observable). Value is converted when unit changes.
        /// </summary>
        public Unit PropertyUnit
        {
            get => _propertyUnit;
            // The conversion must run before the backing field changes. At this point PropertyUnit
            // still returns the old unit, so Unit.Convert maps the value from the old unit to the
            // new one. Assigning the field first would convert from the new unit to itself,
            // leaving the same number labelled with a different unit. Going through the
            // PropertyValue setter also raises the value and text notifications.
            set
            {
                // Convert values
                PropertyValue = Unit.Convert(PropertyValue, PropertyUnit, value);

                // Update backing variable and raise event
                _propertyUnit = value;
                OnPropertyChanged("PropertyUnit");
            }
        }

        /// <summary>
        /// Create a new row in the result table.
        /// </summary>
        /// <param name="propertyName">Name</param>
        /// <param name="propertyValue">Value</param>
        /// <param name="propertyUnit">Unit</param>
        public IonTrioPropertyRow(PropertyId propertyId, string propertyName, double propertyValue, Unit propertyUnit)
        {
            // Fields are assigned directly, so constructing a row raises no PropertyChanged
            // events. The value passed in must already be expressed in propertyUnit.
            PropertyId = propertyId;
            _propertyName = propertyName;
            _propertyValue = propertyValue;
            _propertyUnit = propertyUnit;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notifications go to DllOperation.Notify as a delegate rather than being raised inline.
        /// The null-conditional invocation means nothing happens when no handler is attached.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            DllOperation.Notify(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
        }
    }

    /// <summary>
    /// Result table of IonTrioPropertyRow entries. Items is the collection views bind to, and its
    /// order is the order used by both text exports.
    /// </summary>
    public class IonTrioPropertyTable
    {
        public ObservableCollection<IonTrioPropertyRow> Items { get; } = new NativeObservableCollection<IonTrioPropertyRow>();

        private readonly TFCalculator calculator;

        public IonTrioPropertyTable(TFCalculator calculator)
        {
            this.calculator = calculator;
        }

        /// <summary>
        /// Update the units of the result table when the user changes the unit set.
        /// </summary>
        /// <param name="newUnits">new unit set</param>
        public void UpdateUnits(UnitSet newUnits)
        {
        }

        /// <summary>
        /// Clear the result table.
        /// </summary>
        public void Clear()
        {
            Items.Clear();
        }

        /// <summary>
        /// Convert to string with \t and \n for copying to spreadsheet software (e.g. excel)
        /// </summary>
        /// <returns>Result</returns>
        public override string ToString()
        {
            // Builds a header line, then one newline-separated line per row with the name and
            // formatted value split by a tab. An empty table yields only the header. For rows A
            // and B the output is the header, then A, a tab and A's value text, then the same for
            // B.
            var text = "Property\tValue";
            foreach (var item in Items)
            {
                text += "\n" + item.PropertyName + "\t" + item.PropertyValueString;
            }
            return text;
        }

        /// <summary>
        /// Convert result to a vector of strings with two elements per property.
        /// </summary>
        /// <returns>Result</returns>
        public string[] ToStringVector()
        {
            // Lays the rows out flat as name and value pairs: row i puts its name at index 2i and
            // its formatted value at 2i+1. With three rows the array has six entries, and the
            // third row lands at indices 4 and 5. An empty table gives an empty array.
            var count = Items.Count;
            var perProperty = 2;
            var result = new string[Items.Count * 2];
            for (int i = 0; i < count; i++)
            {
                var start = i * perProperty;
                var item = Items[i];
                result[start] = item.PropertyName;
                result[start + 1] = item.PropertyValueString;
            }
            return result;
        }
    }

    /// <summary>
    /// One point on a computed curve: ionic strength, three molalities, three ln SIAC values, two
    /// ln gamma values, osmotic coefficient, water activity and excess Gibbs energy. Each setter
    /// raises PropertyChanged with its own property name, which a binding must match exactly.
    /// </summary>
    public class IonTrioCurveData : INotifyPropertyChanged
    {
        private double _ionicStrength;
        private double _molality1;
        private double _molality2;
        private double _molality3;
        private double _lnSiac1;
        private double _lnSiac2;
        private double _lnSiac3;
        private double _lnGamma1;
        private double _lnGamma2;
        private double _phi;
        private double _waterActivity;
        private double _excessGibbsEnergy;

        public double IonicStrength
        {
            get => _ionicStrength;
            set
            {
                _ionicStrength = value;
                OnPropertyChanged("IonicStrength");
            }
        }

        public double Molality1
        {
            get => _molality1;
            set
            {
                _molality1 = value;
                OnPropertyChanged("Molality1");
            }
        }

        public double Molality2
        {
            get => _molality2;
            set
            {
                _molality2 = value;
                OnPropertyChanged("Molality2");
            }
        }

        public double Molality3
        {
            get => _molality3;
            set
            {
                _molality3 = value;
                OnPropertyChanged("Molality3");
            }
        }

        public double LnSiac1
        {
            get => _lnSiac1;
            set
            {
                _lnSiac1 = value;
                OnPropertyChanged("LnSiac1");
            }
        }

        public double LnSiac2
        {
            get => _lnSiac2;
            set
            {
                _lnSiac2 = value;
                OnPropertyChanged("LnSiac2");
            }
        }

        public double LnSiac3
        {
            get => _lnSiac3;
            set
            {
                _lnSiac3 = value;
                OnPropertyChanged("LnSiac3");
            }
        }

        public double LnGamma1
        {
            get => _lnGamma1;
            set
            {
                _lnGamma1 = value;
                OnPropertyChanged("LnGamma1");
            }
        }

        public double LnGamma2
        {
            get => _lnGamma2;
            set
            {
                _lnGamma2 = value;
                OnPropertyChanged("LnGamma2");
            }
        }

        /// <summary>
        /// Stored in _phi, but the notification uses the public name OsmoticCoefficient, so
        /// bindings on that name refresh.
        /// </summary>
        public double OsmoticCoefficient
        {
            get => _phi;
            set
            {
                _phi = value;
                OnPropertyChanged("OsmoticCoefficient");
            }
        }

        public double WaterActivity
        {
            get => _waterActivity;
            set
            {
                _waterActivity = value;
                OnPropertyChanged("WaterActivity");
            }
        }

        public double ExcessGibbsEnergy
        {
            get => _excessGibbsEnergy;
            set
            {
                _excessGibbsEnergy = value;
                OnPropertyChanged("ExcessGibbsEnergy");
            }
        }

        /// <summary>
        /// Arguments map in order to ionic strength, molalities 1 to 3, ln SIAC 1 to 3, ln gamma 1
        /// and 2, osmotic coefficient, water activity and excess Gibbs energy. They go straight
        /// into the fields, so construction raises no events.
        /// </summary>
        public IonTrioCurveData(double I, double m1, double m2, double m3, double lnSiac1, double lnSiac2, double lnSiac3,
            double lnGamma1, double lnGamma2, double phi, double aw, double gex)
        {
            _ionicStrength = I;
            _molality1 = m1;
            _molality2 = m2;
            _molality3 = m3;
            _lnSiac1 = lnSiac1;
            _lnSiac2 = lnSiac2;
            _lnSiac3 = lnSiac3;
            _lnGamma1 = lnGamma1;
            _lnGamma2 = lnGamma2;
            _phi = phi;
            _waterActivity = aw;
            _excessGibbsEnergy = gex;
        }

        public void UpdateUnits(ThermoFAST.Physical.UnitSet unitSet) { }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Routed through DllOperation.Notify in the same way as the row class.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            DllOperation.Notify(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
        }
    }

    /// <summary>
    /// Collection of curve points for display and copying. The order of Items is the row order of
    /// the exported text.
    /// </summary>
    public class IonTrioCurveDataTable : INotifyPropertyChanged
    {
        public ObservableCollection<IonTrioCurveData> Items { get; } = new NativeObservableCollection<IonTrioCurveData>();

        private readonly TFCalculator calculator;

        public event PropertyChangedEventHandler PropertyChanged;

        public IonTrioCurveDataTable(TFCalculator calculator)
        {
            this.calculator = calculator;
        }

        /// <summary>
        /// Convert to string with \t and \n for copying to spreadsheet software (e.g. excel)
        /// </summary>
        /// <returns>Result</returns>
        public override string ToString()
        {
            // Twelve tab-separated columns. The loop below appends values in exactly this order,
            // so any column added here needs a matching append.
            var text = "Ionic Strength\tMolality1\tMolality2\tMolality3\tlnSIAC1\tlnSIAC2\tlnSIAC3\tlnGamma1\tlnGamma2\tOsmotic Coefficient\tWater Activity\tExcess Gibbs Energy";
            foreach (var item in Items)
            {
                // Each column is formatted in a fixed unit. Ionic strength and molalities use
                // moles per kilogram water. The log quantities, osmotic coefficient and water
                // activity are dimensionless. Excess Gibbs energy uses joules per kilogram water.
                // Each point starts on a new line and every later value is tab-prefixed, so no row
                // ends with a trailing tab.
                text += "\n" + Validation.FormatDoubleQuantity(item.IonicStrength, Unit.MolesPerKilogramWater, "-");
                text += "\t" + Validation.FormatDoubleQuantity(item.Molality1, Unit.MolesPerKilogramWater, "-");
                text += "\t" + Validation.FormatDoubleQuantity(item.Molality2, Unit.MolesPerKilogramWater, "-");
                text += "\t" + Validation.FormatDoubleQuantity(item.Molality3, Unit.MolesPerKilogramWater, "-");
                text += "\t" + Validation.FormatDoubleQuantity(item.LnSiac1, Unit.DimensionlessOne, "-");
                text += "\t" + Validation.FormatDoubleQuantity(item.LnSiac2, Unit.DimensionlessOne, "-");
                text += "\t" + Validation.FormatDoubleQuantity(item.LnSiac3, Unit.DimensionlessOne, "-");
                text += "\t" + Validation.FormatDoubleQuantity(item.LnGamma1, Unit.DimensionlessOne, "-");
                text += "\t" + Validation.FormatDoubleQuantity(item.LnGamma2, Unit.DimensionlessOne, "-");
                text += "\t" + Validation.FormatDoubleQuantity(item.OsmoticCoefficient, Unit.DimensionlessOne, "-");
                text += "\t" + Validation.FormatDoubleQuantity(item.WaterActivity, Unit.DimensionlessOne, "-");
                text += "\t" + Validation.FormatDoubleQuantity(item.ExcessGibbsEnergy, Unit.JoulesPerKilogramWater, "-");
            }
            return text;
        }

        /// <summary>
        /// Update the units of the result table when the user changes the unit set.
        /// </summary>
        /// <param name="unitSet">new unit set</param>
        public void UpdateUnits(UnitSet unitSet)
        {
        }

        /// <summary>
        /// Clear the result table.
        /// </summary>
        public void Clear()
        {
            Items.Clear();
        }

        /// <summary>
        /// Public, unlike the protected versions on rows and points, so outside code can raise
        /// notifications for this table. It also passes through DllOperation.Notify.
        /// </summary>
        public void OnPropertyChanged(string name)
        {
            DllOperation.Notify(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
        }
    }
}
