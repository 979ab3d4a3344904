/*
 * Shows each component's polynomial heat-capacity coefficients as a grid with one row for each of
 * 7 term indices and one column for each component. Populate reads each component's resolved
 * snapshot: it takes the term count from parameter 4 and the coefficient vector from vector 1,
 * then turns the per-component vectors into per-term rows. It throws if a component has no
 * resolved snapshot. ResizeTerms changes one component's term count and clears the coefficients at
 * and above the kept terms. ToString and ToStringVector export the grid in the same layout as the
 * other attribute tables.
 */
using System.Linq;
using Enums = ThermoFAST.Enum;
using Message = ThermoFAST.Message;
using Mixture = ThermoFAST.Mixture;
using PureFluid = ThermoFAST.PureFluid;
using Serialization = ThermoFAST.Serialization;
using Unit = ThermoFAST.Physical.Unit;
using Subroutine = ThermoFAST.Dll.Subroutine;
using System.Collections.ObjectModel;

namespace ThermoFAST.ComponentAttributes
{
    public class PolynomialHeatCapacityRow
    {
        public int Index { get; }
        public double[] Values { get; set; }
        public double[] OriginalValues { get; }

        public PolynomialHeatCapacityRow(int index, double[] values)
        {
            Index = index;
            // Values and OriginalValues are separate copies, so edits to Values do not change the
            // originals or the caller's array.
            Values = (double[])values.Clone();
            OriginalValues = (double[])values.Clone();
        }
    }

    public class PolynomialHeatCapacityTable
    {
        private readonly TFCalculator calculator;

        public ObservableCollection<PolynomialHeatCapacityRow> Items { get; } = new NativeObservableCollection<PolynomialHeatCapacityRow>();
        public int RowCount { get => Items.Count; }
        public int ColumnCount { get => ColumnNames.Length; }
        /// <summary>
        /// Holds one term count per component, in the same order as the columns after Index; it is
        /// empty until Populate runs.
        /// </summary>
        public int[] TermCounts { get; private set; } = new int[0];
        public int[] OriginalTermCounts { get; private set; } = new int[0];
        public string[] ColumnNames { get; private set; } = new string[0];

        public PolynomialHeatCapacityTable(TFCalculator calculator)
        {
            this.calculator = calculator;
        }

        public void Populate()
        {
            int nComps = calculator.UserMixture.Count;
            Items.Clear();
            ColumnNames = new string[1 + nComps];
            ColumnNames[0] = "Index";
            for (int i = 0; i < nComps; i++)
            {
                ColumnNames[i + 1] = calculator.UserMixture.Items[i].Alias;
            }

            double[][] cp = new double[nComps][];
            TermCounts = new int[nComps];
            for (int j = 0; j < nComps; j++)
            {
                // A missing resolved snapshot throws here, before any row is added, so the table
                // keeps the column names but has no rows.
                ComponentAttributeSnapshot attributes = calculator.UserMixture.Items[j].ResolvedAttributes
                    ?? throw new System.InvalidOperationException("Prepare the mixture before displaying heat capacity attributes.");
                TermCounts[j] = attributes.GetParameter(4);
                cp[j] = attributes.GetVector(1);
            }
            OriginalTermCounts = (int[])TermCounts.Clone();
            // Seven rows are built, one for each entry in the 7-long vector that the snapshot
            // reads as vector 1.
            for (int t = 0; t < 7; t++)
            {
                double[] values = new double[nComps];
                for (int j = 0; j < nComps; j++)
                {
                    // This turns the per-component vectors into rows: row t holds term t of every
                    // component.
                    values[j] = cp[j][t];
                }
                Items.Add(new PolynomialHeatCapacityRow(t, values));
            }
        }

        public void Clear()
        {
            Items.Clear();
            TermCounts = new int[0];
            OriginalTermCounts = new int[0];
        }

        public void ResizeTerms(int componentIndex, int count)
        {
            // The allowed range of 0 to 7 matches the number of term rows.
            if (count < 0 || count > 7) throw new System.ArgumentOutOfRangeException(nameof(count));
            // Rows are cleared from min(old, new) upward. Shrinking from 5 to 3 clears the dropped
            // terms 3 and 4, and growing from 3 to 5 also starts clearing at 3, so new slots start
            // at zero; rows 5 and 6 are zeroed in both cases.
            for (int t = System.Math.Min(TermCounts[componentIndex], count); t < Items.Count; t++)
            {
                Items[t].Values[componentIndex] = 0.0;
            }
            TermCounts[componentIndex] = count;
        }

        public override string ToString()
        {
            string table = string.Join("\t", ColumnNames);
            foreach (PolynomialHeatCapacityRow row in Items)
            {
                table += $"\n{row.Index}\t{string.Join("\t", row.Values.Select(x => Validation.FormatDouble(x)))}";
            }
            return table;
        }

        public string[] ToStringVector()
        {
            int nRows = RowCount;
            int nCols = ColumnCount;
            string[] vector = new string[nRows * nCols];
            for (int i = 0; i < nRows; i++)
            {
                int k = i * nCols;
                PolynomialHeatCapacityRow row = Items[i];
                vector[k] = row.Index.ToString();
                // nCols - 1 equals the component count, because column 0 holds the term index.
                for (int j = 0; j < nCols - 1; j++)
                {
                    vector[k + j + 1] = Validation.FormatDouble(row.Values[j], "-");
                }
            }
            return vector;
        }
    }
}
