/*
 * Builds a table of per-component fugacities and per-phase fugacity coefficients from the
 * calculator's current flash state. FugacityTable.Populate reads the phase count and creates one
 * FugacityRow per user mixture component. It then fills each row from vectors read through
 * Wrapper.GetPhaseVector, which are in DLL order rather than user order. Rows keep their own
 * pressure unit and convert only the fugacity when units change. Populate appends rows, so a table
 * is cleared before it is repopulated.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using ThermoFAST.Dll;
using ThermoFAST.Physical;

namespace ThermoFAST.Flash
{
    public class FugacityRow : INotifyPropertyChanged
    {
        public string ComponentName { get; }

        private Unit pressureUnit;

        public double Fugacity
        {
            get { return _fugacity; }
            set
            {
                _fugacity = value;
                OnPropertyChanged(nameof(Fugacity));
            }
        }

        /// <summary>
        /// Sized to the phase count at construction and indexed by zero-based phase; UpdateUnits
        /// leaves these values as they are.
        /// </summary>
        public double[] FugacityCoefficients { get; }

        public FugacityRow(Unit pressureUnit, string componentName, int nPhases)
        {
            this.pressureUnit = pressureUnit;
            ComponentName = componentName;
            FugacityCoefficients = new double[nPhases];
        }

        public void UpdateUnits(UnitSet newUnits)
        {
            // Converting only when the unit differs means a repeated call with the same unit set
            // leaves the value untouched.
            if (pressureUnit != newUnits.PressureUnit)
            {
                // The value is converted from the old unit before pressureUnit is replaced,
                // because reversing the order would convert from the new unit to itself.
                Fugacity = Unit.Convert(Fugacity, pressureUnit, newUnits.PressureUnit);
                pressureUnit = newUnits.PressureUnit;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private double _fugacity;

        protected void OnPropertyChanged(string name)
        {
            DllOperation.Notify(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name)));
        }
    }

    public class FugacityTable
    {
        public int RowCount
        {
            get { return Items.Count; }
        }

        public int ColumnCount
        {
            // One component column, one fugacity column, then one column per phase; for example, 2
            // phases give 4 columns.
            get { return 2 + nPhases; }
        }

        /// <summary>
        /// Gets the names of each column string
        /// </summary>
        public string[] ColumnNames
        {
            get
            {
                var columns = new string[ColumnCount];
                columns[0] = "Component";
                // The header is read from the calculator's user units each time, so it follows
                // unit changes without repopulating.
                columns[1] = calculator.UserUnits.FugacityHeader;
                for (var i = 0; i < nPhases; i++)
                {
                    columns[i + 2] = "Phi (" + phaseNames[i] + ")";
                }
                return columns;
            }
        }

        /// <summary>
        /// The data for all table rows
        /// </summary>
        public ObservableCollection<FugacityRow> Items { get; } = new NativeObservableCollection<FugacityRow>();

        readonly TFCalculator calculator;
        int nPhases; // number of equilibrium phases (liquid, vapour, solid, etc)
        string[] phaseNames;

        /// <summary>
        /// Initializes a new instance of the <see cref="FugacityTable"/> class.
        /// </summary>
        public FugacityTable(TFCalculator calculator)
        {
            this.calculator = calculator;
        }

        /// <summary>
        /// Updates the displayed units of all table cells and column headers
        /// </summary>
        public void UpdateUnits(UnitSet newUnits)
        {
            foreach (var tableRow in Items)
            {
                tableRow.UpdateUnits(newUnits);
            }
        }

        /// <summary>
        /// Populates the state of the calculator in the usual manner 
        /// </summary>
        public void Populate()
        {
            // nPhases and phaseNames are set here, so ColumnNames, ToString and ToStringVector
            // reflect the most recent Populate.
            nPhases = calculator.FlashCalculator.PhaseCount;
            var length = calculator.UserMixture.Count;
            phaseNames = new string[nPhases];

            for (int i = 0; i < length; i++)
            {
                Items.Add(new FugacityRow(calculator.UserUnits.PressureUnit, calculator.UserMixture.Items[i].Alias, nPhases));
            }
            // This vector is read with phase 0 and supplies each row's Fugacity, while the
            // per-phase loop below reads the coefficients for phases 1 to nPhases.
            var mixtureFugacities = Wrapper.GetPhaseVector(3, calculator.UserMixture.Count, 0, calculator.UserUnits);
            for (int j = 0; j < length; j++)
            {
                // DllIndex is one-based and the vectors are in DLL order; a component with
                // DllIndex 3 reads element 2 into its user-order row j.
                var index = calculator.UserMixture.Items[j].DllIndex - 1;
                Items[j].Fugacity = mixtureFugacities[index];
            }

            for (int i = 0; i < nPhases; i++)
            {
                // The wrapper numbers phases from 1, while phaseNames and FugacityCoefficients use
                // zero-based i.
                var phaseIndex = i + 1;
                phaseNames[i] = Wrapper.GetPhaseString(Id.PhaseName, phaseIndex);
                var fugacityCoefficients = Wrapper.GetPhaseVector(4, calculator.UserMixture.Count, phaseIndex, calculator.UserUnits);
                for (int j = 0; j < length; j++)
                {
                    var index = calculator.UserMixture.Items[j].DllIndex - 1;
                    Items[j].FugacityCoefficients[i] = fugacityCoefficients[index];
                }
            }
        }

        /// <summary>
        /// Deletes the contents of the table
        /// </summary>
        public void Clear()
        {
            Items.Clear();
        }

        /// <summary>
        /// Converts the entire contents of the table to text
        /// </summary>
        public override string ToString()
        {
            var columns = ColumnNames;

            string result = string.Join("\t", columns);
            foreach (var row in Items)
            {
                result += "\n" + row.ComponentName;
                // ToString passes an empty string as the second argument of FormatDouble, where
                // ToStringVector passes "-".
                result += "\t" + Validation.FormatDouble(row.Fugacity, string.Empty);
                for (int i = 0; i < nPhases; i++)
                {
                    result += "\t" + Validation.FormatDouble(row.FugacityCoefficients[i], string.Empty);
                }
            }
            return result;
        }

        /// <summary>
        /// Converts the entire contents of the table to a string vector
        /// </summary>
        public string[] ToStringVector()
        {
            var result = new string[RowCount * ColumnCount];
            for (int i = 0; i < RowCount; i++)
            {
                // Cells are laid out row by row, so cell (i, c) is at i * ColumnCount + c; with 4
                // columns, row 1 starts at index 4.
                int j = i * ColumnCount;
                var item = Items[i];
                result[j] = item.ComponentName;
                result[j + 1] = Validation.FormatDouble(item.Fugacity, "-");
                for (int k = 0; k < nPhases; k++)
                {
                    // Coefficients start at offset 2, after the component name and the fugacity.
                    result[j + k + 2] = Validation.FormatDouble(item.FugacityCoefficients[k], "-");
                }
            }
            return result;
        }
    }
}
