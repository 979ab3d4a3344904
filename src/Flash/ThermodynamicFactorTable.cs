using System.Collections.ObjectModel;
using System.Linq;

using ThermoFAST.Dll;

namespace ThermoFAST.Flash
{
    /// <summary>
    /// A collection of thermodynamic factor values for each phase.
    /// </summary>
    public class ThermodynamicFactorTable
    {
        private readonly TFCalculator calculator;

        private int nComps;
        /// <summary>
        /// Set by Populate; until then ColumnNames gives only "Phase" and "Component".
        /// </summary>
        private string[] componentNames;

        /// <summary>
        /// The total number of rows in all the phases.
        /// </summary>
        public int RowCount => Items.Count;

        /// <summary>
        /// The total number of columns in the table.
        /// </summary>
        public int ColumnCount => 2 + nComps;

        /// <summary>
        /// The property names for the columns in the table.
        /// </summary>
        public string[] ColumnNames
        {
            get
            {
                var columnNames = new string[ColumnCount];

                columnNames[0] = "Phase";
                columnNames[1] = "Component";

                for (int i = 0; i < nComps; i++)
                {
                    columnNames[i + 2] = componentNames[i];
                }

                return columnNames;
            }
        }

        /// <summary>
        /// The rows for all thermodynamic factors. A new row is created for each component, for each phase.
        /// </summary>
        public ObservableCollection<ThermodynamicFactorRow> Items { get; } = new ObservableCollection<ThermodynamicFactorRow>();

        /// <summary>
        /// Constructor for <see cref="ThermodynamicFactorTable"/>.
        /// </summary>
        /// <param name="calculator"></param>
        public ThermodynamicFactorTable(TFCalculator calculator)
        {
            this.calculator = calculator;
        }

        /// <summary>
        /// Populate the table with thermodynamic factors.
        /// </summary>
        /// <param name="nPhases">The number of phases.</param>
        public void Populate(int nPhases)
        {
            nComps = calculator.UserMixture.Count;
            componentNames = calculator.UserMixture.ComponentNames.ToArray();
            // Rows and columns follow the user mixture's order; the matrix is in the engine's (DllIndex) order.
            int[] dllIndexes = calculator.UserMixture.Items.Select(component => component.DllIndex - 1).ToArray();

            // The wrapper numbers phases from 1, so loop index i becomes phase i + 1.
            for (int i = 0; i < nPhases; i++)
            {
                int phaseIndex = i + 1;

                // A phase for which this flag is false adds no rows, so RowCount is nComps times
                // the number of phases that pass.
                if (Wrapper.GetPhaseFlag(Id.HasThermodynamicFactors, phaseIndex))
                {
                    string phaseName = Wrapper.GetPhaseString(Id.PhaseName, phaseIndex);

                    // The matrix is nComps × nComps; row j belongs to component j. For example,
                    // two passing phases and three components give six rows.
                    var matrix = Wrapper.GetPhaseMatrix(Id.ThermodynamicFactors, nComps, nComps, phaseIndex, calculator.UserUnits);

                    for (int j = 0; j < nComps; j++)
                    {
                        // The phase name goes only on the first row of each block; later rows
                        // carry "", and that is what the Phase column exports.
                        var row = new ThermodynamicFactorRow(j == 0 ? phaseName : "", componentNames[j], nComps);

                        for (int k = 0; k < nComps; k++)
                        {
                            row.Values[k] = matrix[dllIndexes[j], dllIndexes[k]];
                        }

                        // Rows are appended without clearing, so Clear must run before a repeat
                        // call.
                        Items.Add(row);
                    }
                }
            }
        }

        /// <summary>
        /// Clears the data in the table.
        /// </summary>
        public void Clear()
        {
            Items.Clear();
        }

        public override string ToString()
        {
            string text = string.Join("\t", ColumnNames);

            foreach (var row in Items)
            {
                text += $"\n{row.PhaseName}\t{row.ComponentName}";

                // Uses the table's nComps, which matches each row's length only when the rows come
                // from the latest Populate.
                for (int j = 0; j < nComps; j++)
                {
                    text += "\t" + Validation.FormatDouble(row.Values[j]);
                }
            }

            return text;
        }

        /// <summary>
        /// Converts the table into a 1xn vector of the table texts, including headers.
        /// </summary>
        /// <returns></returns>
        public string[] ToStringVector()
        {
            var results = new string[RowCount * ColumnCount];

            for (int i = 0; i < RowCount; i++)
            {
                int n = i * ColumnCount;

                var row = Items[i];
                results[n] = row.PhaseName;
                results[n + 1] = row.ComponentName;

                for (int j = 0; j < nComps; j++)
                {
                    // Row-major, 2 + nComps cells per row and no header row.
                    results[n + j + 2] = Validation.FormatDouble(row.Values[j], "-");
                }
            }

            return results;
        }
    }
}
