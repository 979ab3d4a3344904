/*
 * Holds a numeric value with its unit and an optional name, and raises change notifications so
 * bound views can refresh. Unit changes go through UpdateUnit, which converts the stored value
 * before it switches the unit. ConvertTo returns a converted number and changes nothing.
 * MassOrMolarQuantity keeps a molar reading and a mass reading side by side and shows whichever
 * basis the new unit belongs to. QuantityTable applies one UnitSet to every item and renders the
 * items as tab-separated lines.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text;

namespace ThermoFAST.Physical
{
    public class Quantity : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public static readonly Quantity BoltzmannConstant = new Quantity(1.380649E-23, Unit.JoulesPerKelvin);
        public static readonly Quantity GasConstant = new Quantity(8.31446261815324, Unit.JoulesPerMolePerKelvin);
        public static readonly Quantity AtmosphericPressure = new Quantity(101.325, Unit.Kilopascals);

        private double _value;
        private Unit _unit;
        private string _name;

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                OnPropertyChanged();
            }
        }

        public Unit Unit
        {
            get => _unit;
            set
            {
                _unit = value;
                OnPropertyChanged();
                // NameWithUnit and ValueWithUnit both read the unit, so their bindings are told to
                // refresh as well.
                OnPropertyChanged(nameof(NameWithUnit));
                OnPropertyChanged(nameof(ValueWithUnit));
            }
        }

        /// <summary>
        /// Returns null when there is no name. If the unit's text is empty, only the name is
        /// returned; otherwise the two are joined, e.g. name "T" with unit text "K" gives "T / K".
        /// </summary>
        public string NameWithUnit
        {
            get
            {
                if (Name == null)
                    return null;

                var u = Unit.ToString();
                return u.Length > 0 ? Name + " / " + u : Name;
            }
        }

        public double Value
        {
            get => _value;
            set
            {
                _value = value;
                OnPropertyChanged();
            }
        }

        public string ValueWithUnit => Validation.FormatDoubleQuantity(Value, Unit, "-");

        /// <summary>
        /// Assigns through the property setters, so each one raises its change notification during
        /// construction.
        /// </summary>
        public Quantity(double value, Unit unit, string name = null)
        {
            Name = name;
            Unit = unit;
            Value = value;
        }

        /// <summary>
        /// Converts only between units of the same type; a null unit or a different type leaves
        /// both value and unit unchanged. The value is converted before Unit is replaced because
        /// Convert needs the old unit as its source.
        /// </summary>
        public virtual void UpdateUnit(Unit newUnit)
        {
            if (newUnit != null && newUnit.Type == Unit.Type)
            {
                Value = Unit.Convert(Value, Unit, newUnit);
                Unit = newUnit;
            }
        }

        /// <summary>
        /// Takes the set's unit for this quantity's current type. When UnitForType returns null,
        /// for example for a molar density quantity against a set whose density unit is of another
        /// type, nothing changes.
        /// </summary>
        public virtual void UpdateUnit(UnitSet unitSet)
        {
            var newUnit = unitSet.UnitForType(Unit.Type);
            if (newUnit != null)
            {
                Value = Unit.Convert(Value, Unit, newUnit);
                Unit = newUnit;
            }
        }


        /// <summary>
        /// Returns the value expressed in newUnit without altering this quantity. NaN signals a
        /// null unit or a type mismatch, so callers have to test for it.
        /// </summary>
        public double ConvertTo(Unit newUnit)
        {
            if (newUnit != null && newUnit.Type == Unit.Type)
            {
                return Unit.Convert(Value, Unit, newUnit);
            }
            else
            {
                return double.NaN;
            }
        }

        /// <summary>
        /// Every notification goes through DllOperation.Notify; CallerMemberName supplies the
        /// calling property's name when none is passed.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            DllOperation.Notify(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
        }
    }

    /// <summary>
    /// Keeps a molar value and a mass value, each with its own unit, while the inherited Value and
    /// Unit show one of them. The two are never converted into each other, only within their own
    /// basis, so switching basis and back restores the untouched reading.
    /// </summary>
    public class MassOrMolarQuantity : Quantity
    {
        private double molarValue, massValue;
        private Unit molarUnit, massUnit;

        public MassOrMolarQuantity(double molarValue, Unit molarUnit, double massValue, Unit massUnit, Unit unit, string name = null) :
            base(molarValue, molarUnit, name)
        {
            // The unit argument only picks which basis is shown first, and it must be one of the
            // two given units; any other unit makes construction fail.
            if (unit != molarUnit && unit != massUnit)
                throw new ArgumentException($"unit must be equal to either molarUnit or massUnit");

            this.molarValue = molarValue;
            this.massValue = massValue;
            this.molarUnit = molarUnit;
            this.massUnit = massUnit;

            // The base constructor showed the molar reading; this switches to the mass reading
            // when the chosen unit has the mass unit's type.
            if (unit.Type == massUnit.Type)
            {
                Unit = massUnit;
                Value = massValue;
            }
        }

        /// <summary>
        /// Chooses the set's unit from the category of the molar type and passes it to
        /// UpdateUnit(Unit). For example, a MolarEnergy quantity takes EnthalpyUnit, which may be
        /// either a molar unit or a specific energy unit. A molar type outside these four leaves
        /// the quantity unchanged.
        /// </summary>
        public override void UpdateUnit(UnitSet unitSet)
        {
            if (molarUnit.Type == UnitType.MolarDensity)
            {
                UpdateUnit(unitSet.DensityUnit);
            }
            else if (molarUnit.Type == UnitType.MolarEnergy)
            {
                UpdateUnit(unitSet.EnthalpyUnit);
            }
            else if (molarUnit.Type == UnitType.MolarHeatCapacity)
            {
                UpdateUnit(unitSet.HeatCapacityUnit);
            }
            else if (molarUnit.Type == UnitType.MolarComposition)
            {
                UpdateUnit(unitSet.CompositionUnit);
            }
        }

        /// <summary>
        /// A unit of the mass unit's type converts and shows the stored mass value; any other unit
        /// is treated as molar and converts the stored molar value. The reading that is not shown
        /// keeps its value and unit.
        /// </summary>
        public override void UpdateUnit(Unit newUnit)
        {
            if (newUnit != null)
            {
                if (newUnit.Type == massUnit.Type)
                {
                    massValue = Unit.Convert(massValue, massUnit, newUnit);
                    massUnit = newUnit;
                    Value = massValue;
                    Unit = massUnit;
                }
                else
                {
                    molarValue = Unit.Convert(molarValue, molarUnit, newUnit);
                    molarUnit = newUnit;
                    Value = molarValue;
                    Unit = molarUnit;
                }
            }
        }
    }

    public class QuantityTable
    {
        public ObservableCollection<Quantity> Items { get; } = new NativeObservableCollection<Quantity>();

        public QuantityTable()
        {
        }

        /// <summary>
        /// Calls each item's virtual UpdateUnit, so MassOrMolarQuantity items choose their own
        /// basis.
        /// </summary>
        public void UpdateUnits(UnitSet unitSet)
        {
            foreach (var item in Items)
            {
                item.UpdateUnit(unitSet);
            }
        }

        public void Clear()
        {
            Items.Clear();
        }

        /// <summary>
        /// Builds one line per item: name with unit, a tab, then the formatted value. The final
        /// newline is dropped, so two items give two lines joined by a single "\n", and an empty
        /// table gives an empty string. A null NameWithUnit contributes nothing before the tab.
        /// </summary>
        public override string ToString()
        {
            string output = "";

            foreach (var property in Items)
            {
                output += property.NameWithUnit + "\t" + Validation.FormatDoubleQuantity(property.Value, property.Unit, string.Empty) + "\n";
            }

            if (!string.IsNullOrEmpty(output))
            {
                output = output.Remove(output.Length - 1, 1);
            }

            return output;
        }
    }
}
