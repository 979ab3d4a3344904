using System;
using System.Collections.ObjectModel;
using System.Linq;
using ThermoFAST.Dll;
using ThermoFAST.Physical;

namespace ThermoFAST.Flash
{
    /// <summary>Contains the table with the overall composition of each phase.</summary>
    public class PhaseCompositionTable
    {
        /// <summary>Returns the number of rows in the table.</summary>
        public int RowCount
        {
            get { return Items.Count; }
        }

        /// <summary>Returns the number of columns in the table.</summary>
        public int ColumnCount
        {
            // Columns are the component name, the overall composition, then one per phase; for 3
            // phases that is 5 columns.
            get { return nPhases + 2; }
        }

        /// <summary>
        /// Returns the name of each table column.
        /// </summary>
        public string[] ColumnNames
        {
            get
            {
                // Before Populate has run, phaseNames is null and only the two fixed headers are
                // returned.
                return new[] { "Component", "Overall" }.Concat(phaseNames ?? Array.Empty<string>()).ToArray();
            }
        }

        /// <summary>
        /// Contains the data of all table rows.
        /// </summary>
        public ObservableCollection<PhaseCompositionRow> Items { get; } = new NativeObservableCollection<PhaseCompositionRow>();

        private readonly TFCalculator calculator;
        private int nPhases;
        private string[] phaseNames;
        /// <summary>
        /// Only the Type of this unit (molar or mass composition) decides which stored array each
        /// row shows.
        /// </summary>
        private Unit unit;

        /// <summary>
        /// Initializes a new instance of the <see cref="PhaseCompositionTable"/> class.
        /// </summary>
        /// <param name="calculator">The calculator</param>
        public PhaseCompositionTable(TFCalculator calculator)
        {
            this.calculator = calculator;
            unit = calculator.UserUnits.CompositionUnit;
        }

        /// <summary>
        /// Updates the displayed units of all table cells and column headers.
        /// </summary>
        public void UpdateUnits(UnitSet newUnits)
        {
            var newUnit = newUnits.CompositionUnit;
            // Rows switch between their molar and mass arrays only when the unit type changes; a
            // change within the same type leaves the stored values as they are.
            bool areTheSameType = unit.Type == newUnit.Type;
            // Assigned before the loop because the loop reads unit.Type to pick the array.
            unit = newUnit;
            if (!areTheSameType)
            {
                foreach (var phaseCompositionRow in Items)
                {
                    phaseCompositionRow.Fractions = unit.Type == UnitType.MolarComposition
                        ? phaseCompositionRow.MolarFractions
                        : phaseCompositionRow.MassFractions;
                }
            }
        }

        /// <summary>
        /// Populates the state of the calculator in the usual manner.
        /// </summary>
        public void Populate()
        {
            // Each row holds nPhases + 1 values per basis: index 0 is the overall mixture, indices
            // 1..nPhases are the phases.
            nPhases = Wrapper.GetPhaseCount();
            var length = calculator.UserMixture.Count;
            phaseNames = new string[nPhases];

            var molarFractions = calculator.UserMixture.MolarFractions;
            var massFractions = calculator.UserMixture.MassFractions;
            // Overall fractions come from the user mixture and are in user mixture order.
            for (int i = 0; i < length; i++)
            {
                var row = new PhaseCompositionRow(calculator.UserMixture.Items[i].Alias, nPhases);
                row.MolarFractions[0] = molarFractions[i];
                row.MassFractions[0] = massFractions[i];
                Items.Add(row);
            }

            for (int i = 0; i < nPhases; i++)
            {
                var phaseIndex = i + 1;
                // Phases are 1-based on the Wrapper side, so table column i + 1 matches phase
                // index i + 1.
                phaseNames[i] = Wrapper.GetPhaseString(Id.PhaseName, phaseIndex);
                var molarFractionsI = Wrapper.GetPhaseVector(1, calculator.UserMixture.Count, phaseIndex, calculator.UserUnits);
                var massFractionsI = Wrapper.GetPhaseVector(2, calculator.UserMixture.Count, phaseIndex, calculator.UserUnits);
                for (int j = 0; j < length; j++)
                {
                    // Wrapper vectors are ordered by the 1-based DLL component index. DllIndex - 1
                    // maps each user row to its slot, so rows keep the user mixture order.
                    var compIndex = calculator.UserMixture.Items[j].DllIndex - 1;
                    Items[j].MolarFractions[i + 1] = molarFractionsI[compIndex];
                    Items[j].MassFractions[i + 1] = massFractionsI[compIndex];
                }
                // Points every row at the array that matches the current unit type.
                foreach (var phaseCompositionRow in Items)
                {
                    phaseCompositionRow.Fractions = unit.Type == UnitType.MolarComposition
                        ? phaseCompositionRow.MolarFractions
                        : phaseCompositionRow.MassFractions;
                }
            }
        }

        /// <summary>
        /// Populates the table from the current flash, then adds one "Hydrate" column from the
        /// hydrate-phase fractions given, which are in DLL order (index DllIndex - 1).
        /// </summary>
        public void Populate(double[] hydrateMoleFractions, double[] hydrateMassFractions)
        {
            Populate();
            nPhases += 1;
            phaseNames = phaseNames.Concat(new[] { "Hydrate" }).ToArray();
            for (int j = 0; j < Items.Count; j++)
            {
                // Rows were sized for the flash phases; each is copied into a row one column wider.
                var old = Items[j];
                var row = new PhaseCompositionRow(old.ComponentName, nPhases);
                Array.Copy(old.MolarFractions, row.MolarFractions, old.MolarFractions.Length);
                Array.Copy(old.MassFractions, row.MassFractions, old.MassFractions.Length);
                var compIndex = calculator.UserMixture.Items[j].DllIndex - 1;
                row.MolarFractions[nPhases] = hydrateMoleFractions[compIndex];
                row.MassFractions[nPhases] = hydrateMassFractions[compIndex];
                row.Fractions = unit.Type == UnitType.MolarComposition ? row.MolarFractions : row.MassFractions;
                Items[j] = row;
            }
        }

        /// <summary>
        /// Populates the state of the calculator for the Vapour-Liquid-Liquid-Solid envelope case. This is required
        /// because that case calculates the state from Visual Basic.
        /// </summary>
        public void PopulateFromVB(double[,,] res)
        {
            // This case always shows four phases in a fixed order, whether or not each is present.
            var length = calculator.UserMixture.Count;
            nPhases = 4;
            phaseNames = new string[] { "Vapour", "Liquid 1", "Liquid 2", "Solid" };

            for (int i = 0; i < length; i++)
            {
                Items.Add(new PhaseCompositionRow(calculator.UserMixture.Items[i].Alias, nPhases));
            }
            var molarFractions = calculator.UserMixture.MolarFractions;
            var massFractions = calculator.UserMixture.MassFractions;
            for (int i = 0; i < length; i++)
            {
                Items[i].MolarFractions[0] = molarFractions[i];
                Items[i].MassFractions[0] = massFractions[i];
            }
            for (int i = 1; i < nPhases + 1; i++)
            {
                var molarFractionsI = new double[length];
                var massFractionsI = new double[length];
                var molarMassesI = new double[length];
                for (int j = 0; j < length; j++)
                {
                    // Here res is read in user component order, with component j at offset j + 2
                    // in the last dimension. The phase slot is i - 1 because table column 0 is the
                    // overall mixture.
                    molarFractionsI[j] = res[0, i - 1, j + 2];
                    molarMassesI[j] = calculator.UserMixture.Items[j].MolarMass;
                }
                // Mass fraction w_j = x_j M_j / sum(x_k M_k). With x = 0.5, 0.5 and M = 16, 44,
                // the products are 8 and 22, the sum is 30, and w = 0.267, 0.733.
                double sum = 0;
                for (int j = 0; j < length; j++)
                {
                    var value = molarFractionsI[j] * molarMassesI[j];
                    massFractionsI[j] = value;
                    sum += value;
                }
                // An absent phase has all zero mole fractions, so its sum is 0; its mass fractions
                // are left at 0 instead of dividing by zero.
                if (sum > 0)
                {
                    for (int j = 0; j < length; j++)
                    {
                        massFractionsI[j] /= sum;
                    }
                }
                for (int j = 0; j < length; j++)
                {
                    Items[j].MolarFractions[i] = molarFractionsI[j];
                    Items[j].MassFractions[i] = massFractionsI[j];
                }
                foreach (var phaseCompositionRow in Items)
                {
                    phaseCompositionRow.Fractions = unit.Type == UnitType.MolarComposition
                        ? phaseCompositionRow.MolarFractions
                        : phaseCompositionRow.MassFractions;
                }
            }
        }

        /// <summary>
        /// Deletes the contents of the table.
        /// </summary>
        public void Clear()
        {
            Items.Clear();
        }

        /// <summary>
        /// Converts the entire contents of the table to text.
        /// </summary>
        public override string ToString()
        {
            var columns = ColumnNames;

            var lines = new string[RowCount + 1];
            // The header line is followed by one tab-separated line per component, joined with
            // newlines.
            lines[0] = string.Join("\t", columns);
            for (int i = 0; i < RowCount; i++)
            {
                var item = Items[i];
                lines[i + 1] = item.ComponentName;
                for (int j = 0; j < item.Fractions.Length; j++)
                {
                    lines[i + 1] += "\t" + Validation.FormatDouble(item.Fractions[j], string.Empty);
                }
            }
            return string.Join("\n", lines);
        }

        /// <summary>
        /// Converts the entire contents of the table to a string vector.
        /// </summary>
        public string[] ToStringVector()
        {
            // The vector is row-major with ColumnCount cells per row, so row i, column c is at i *
            // ColumnCount + c. With 3 phases ColumnCount is 5 and row 2 starts at 10.
            var result = new string[RowCount * ColumnCount];
            for (int i = 0; i < RowCount; i++)
            {
                int j = i * ColumnCount;
                var item = Items[i];
                result[j] = calculator.UserMixture.Items[i].Alias;
                // k runs over the overall column and every phase, which is nPhases + 1 values
                // after the name cell.
                for (int k = 0; k < ColumnCount - 1; k++)
                {
                    result[j + k + 1] = "\t" + Validation.FormatDouble(item.Fractions[k], "-");
                }
            }
            return result;
        }
    }
}
