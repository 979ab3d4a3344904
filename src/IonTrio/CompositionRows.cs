using ThermoFAST.Physical;

using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ThermoFAST.IonTrio
{
    /// <summary>
    /// One editable row of the molality composition: a named constituent whose molality is
    /// read and written through the supplied accessors. Rows built without a remover cannot be removed.
    /// </summary>
    public sealed class CompositionRow : INotifyPropertyChanged
    {
        /// <summary>
        /// The row holds no molality of its own: every read and write goes through these accessors,
        /// so the bound value always reflects the current model state.
        /// </summary>
        private readonly Func<double> getMolality;
        private readonly Action<double> setMolality;

        /// <summary>Removes the row from its table.</summary>
        internal Action Remove { get; }

        public string Name { get; }

        /// <summary>Whether the Remove command applies.</summary>
        public bool CanRemove => Remove != null;

        public double Molality
        {
            get => getMolality();
            set
            {
                // NaN fails every comparison, so without the explicit IsNaN test it would slip
                // past the "value < 0.0" check and be stored; 0.0 is accepted.
                if (double.IsNaN(value) || double.IsInfinity(value) || value < 0.0)
                    throw new ArgumentException("Enter a finite, non-negative molality.");
                setMolality(value);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        internal CompositionRow(string name, Func<double> get, Action<double> set, Action remove = null)
        {
            Name = name;
            getMolality = get;
            setMolality = set;
            // A null remover is allowed and makes CanRemove false, so the Remove command is
            // disabled for this row.
            Remove = remove;
        }

        /// <summary>Re-reads the bound value after it was changed from outside this collection.</summary>
        internal void Refresh()
            => DllOperation.Notify(() =>
                   PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Molality))));
    }

    /// <summary>
    /// One editable row of the ionic-strength pool. A fraction row is entered as a fraction (0–1),
    /// any other row as a molality (mol/kg of water).
    /// </summary>
    public sealed class IonicStrengthRow : INotifyPropertyChanged
    {
        private readonly Func<double> getValue;
        private readonly Action<double> setValue;
        private readonly bool isFraction;

        public string Name { get; }

        /// <summary>The input's unit label — empty for a fraction entry.</summary>
        public string Units => isFraction ? "" : Unit.MolesPerKilogramWater.ShortName;

        public double Value
        {
            get => getValue();
            set
            {
                // The range check runs before the accessor, so a rejected entry never reaches the
                // underlying value; with WPF validation on exceptions, the ArgumentException
                // message becomes the cell's error text. A fraction row also rejects anything
                // above 1.0, while 0.0 and 1.0 pass.
                if (double.IsNaN(value) || double.IsInfinity(value) || value < 0.0 || (isFraction && value > 1.0))
                    throw new ArgumentException(isFraction ? "Enter a fraction between 0 and 1." : "Enter a finite, non-negative ionic strength.");
                setValue(value);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        internal IonicStrengthRow(string name, Func<double> get, Action<double> set, bool isFraction = false)
        {
            Name = name;
            getValue = get;
            setValue = set;
            this.isFraction = isFraction;
        }

        /// <summary>Re-reads the bound value after it was changed from outside this collection.</summary>
        internal void Refresh()
            => DllOperation.Notify(() =>
                   PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value))));
    }
}
