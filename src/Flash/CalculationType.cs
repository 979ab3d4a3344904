/*
 * Defines the flash calculation kinds as fixed instances that map engine flash-type numbers to
 * display names, and a bindable row holding one component's fractions across phases. Each
 * CalculationType registers itself in a shared id table as it is built, so FromId turns a stored
 * number back into that same instance. PhaseCompositionRow keeps per-phase molar and mass arrays
 * and raises a change notice only when Fractions is replaced.
 */
using ThermoFAST.Physical;
using ThermoFAST.Dll;
using ThermoFAST.Message;
using System.Collections.Generic;
using ThermoFAST.Enum;
using FlashType = ThermoFAST.Enum.FlashType;
using System.ComponentModel;

namespace ThermoFAST.Flash
{
    public class CalculationType
    {
        /// <summary>
        /// This must stay declared above the static instances, because static initializers run in
        /// text order; placed below them, it would still be null when the first constructor calls
        /// Add.
        /// </summary>
        private static readonly Dictionary<int, CalculationType> IdLookup = new Dictionary<int, CalculationType>();

        public string Name { get; set; }
        public int Id { get; set; }

        private CalculationType(FlashType id, string name)
        {
            Id = (int) id;
            Name = name;
            // Dictionary.Add throws on a repeated id, so two kinds sharing a FlashType value would
            // make the type fail to initialize.
            IdLookup.Add(Id, this);
        }

        /// <summary>
        /// An id with no registered kind gives null rather than an exception.
        /// </summary>
        public static CalculationType FromId(int id) => IdLookup.ContainsKey(id) ? IdLookup[id] : null;

        public override string ToString() => Name;

        public static readonly CalculationType FlashPT
            = new CalculationType(FlashType.Pt, "Pressure-Temperature Flash");

        public static readonly CalculationType BubbleT
            = new CalculationType(FlashType.BblT, "Bubble Point Temperature at given Pressure");

        public static readonly CalculationType DewT
            = new CalculationType(FlashType.DewT, "Dew Point Temperature at given Pressure");

        public static readonly CalculationType BubbleP
            = new CalculationType(FlashType.BblP, "Bubble Point Pressure at given Temperature");

        public static readonly CalculationType DewP
            = new CalculationType(FlashType.DewP, "Dew Point Pressure at given Temperature");

        public static readonly CalculationType FlashPH
            = new CalculationType(FlashType.Ph, "Pressure-Enthalpy Flash");

        public static readonly CalculationType FlashPS
            = new CalculationType(FlashType.Ps, "Pressure-Entropy Flash");

        public static readonly CalculationType FlashUD
            = new CalculationType(FlashType.Ud, "Internal Energy-Density Flash");

        public static readonly CalculationType FlashTD
            = new CalculationType(FlashType.Td, "Temperature-Density Flash");

        public static readonly CalculationType FlashPQ
            = new CalculationType(FlashType.Pq, "Pressure-Quality Flash");

        public static readonly CalculationType FlashTQ
            = new CalculationType(FlashType.Tq, "Temperature-Quality Flash");

        /// <summary>
        /// This sets the display order, which differs from the declaration order; a kind appears in
        /// lists only if it is added here.
        /// </summary>
        public static List<CalculationType> Items { get; } = new List<CalculationType>()
        {
            FlashPT, FlashPH, FlashPS, FlashTD, FlashUD, FlashPQ, FlashTQ, BubbleT, DewT, BubbleP, DewP
        };
    }

    public class PhaseCompositionRow : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public string ComponentName { get; }
        public Unit Unit { get; set; }
        public double[] MolarFractions { get; }
        public double[] MassFractions { get; }

        private double[] _fractions;
        public double[] Fractions
        {
            get => _fractions;
            // Only replacing the whole array notifies; writing into its elements, or into the
            // other arrays, raises nothing.
            set { _fractions = value; OnPropertyChanged(nameof(Fractions)); }
        }

        public PhaseCompositionRow(string componentName, int nPhases)
        {
            ComponentName = componentName;
            // Each array has one slot more than the phase count, so two phases give length 3.
            MolarFractions = new double[nPhases + 1];
            MassFractions = new double[nPhases + 1];
        }

        protected void OnPropertyChanged(string name)
            => DllOperation.Notify(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
    }
}
